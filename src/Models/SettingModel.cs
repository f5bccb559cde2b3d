/*
 * Represents one entry of the settings list: an integer id, whether it shows a check box, a raw
 * string value, and a display title and subtitle. The value stays a string and is read through
 * typed views such as AsBool, AsInt, AsUri and the JSON-backed recipient and feedback models,
 * while the setters write it back in matching string form. The constructor calls Update, which
 * takes the title from the settings string array by id and builds a subtitle from the id and the
 * current value. The setters do not call Update, so the subtitle changes only when Update is
 * called again.
 */
using System;
using System.Linq;

using Android.App;
using Android.Media;
using Android.Net;

using Newtonsoft.Json;

using Java.Text;

using Uri = Android.Net.Uri;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class SettingModel
    {
        public const string PERF_LOCAL_IDX = "locale_code_idx";

        /// <summary>
        /// Setting ids; Update also uses each id directly as the index into the settings title
        /// array, so their numbering must follow the order of that resource.
        /// </summary>
        public const int LANGUAGE = 0;
        public const int FIRST_WEEK_DAY = 1;
        public const int TIME_INTERVAL = 2;
        public const int MOVING_MINUTES = 3;
        public const int RECEPIENT_REPORTS = 4;
        public const int LUMINODIODE_INDEX = 5;
        public const int VIBRETE_INDEX = 6;
        public const int RINGTONE = 7;
        public const int IS_ALERT_INSISTENT = 8;
        public const int SCREEN_ORIENTATION_INDEX = 9;
        public const int FEEDBACK = 10;
        public const int REMOVE_DATA = 11;
        public const int SYNCHRONIZE_DATA = 12;

        private readonly int settingId;
        public int SettingId { get { return settingId; } }

        private readonly bool hasCheckBox;
        public bool HasCheckBox { get { return hasCheckBox; } }

        /// <summary>
        /// Raw stored text: booleans as "1" or "0", integers as decimal text, the recipient and
        /// feedback as JSON, and URIs in their string form.
        /// </summary>
        private string value;

        private string title;
        public string Title { get { return title; } }

        private string subTitle;
        public string SubTitle { get { return subTitle; } }

        /// <summary>
        /// True only for exactly "1"; null, "0" or any other text reads as false.
        /// </summary>
        public bool AsBool { get { return value == "1"; } }
        /// <summary>
        /// Convert.ToInt32 gives 0 for a null string and throws FormatException on non-numeric
        /// text; Update catches that only in the vibration and orientation cases.
        /// </summary>
        public int AsInt { get { return Convert.ToInt32(value); } }
        public string AsString { get { return value; } }
        /// <summary>
        /// A null or empty value gives Uri.Empty instead of being parsed.
        /// </summary>
        public Uri AsUri { get { return !string.IsNullOrEmpty(value) ? Uri.Parse(value) : Uri.Empty; } }
        /// <summary>
        /// Builds a new model from the JSON on every read, so changes to the returned object are
        /// kept only if they are passed back through SetRecepient.
        /// </summary>
        public RecepientModel AsRecepient { get { return new RecepientModel(AsString); } }
        public FeedbackModel AsFeedback { get { return new FeedbackModel(AsString); } }

        /// <summary>
        /// Runs Update at once so that Title and SubTitle are ready. A failure is rethrown with the
        /// id and the value in its message, except for the vibration setting, whose errors are
        /// swallowed.
        /// </summary>
        public SettingModel(int settingId, bool hasCheckBox, string value)
        {
            this.settingId = settingId;
            this.hasCheckBox = hasCheckBox;
            this.value = value;

            try
            {
                Update();
            }
            catch (Exception ex)
            {
                if (SettingId != VIBRETE_INDEX)
                    throw new Exception($"\nSettingId={SettingId}; value={value}.\nException:\n{ex.Message}");
            }
        }

        /// <summary>
        /// Stores "1" or "0", the form that AsBool reads back.
        /// </summary>
        public void SetValue(bool value) { this.value = value ? "1" : "0"; }
        public void SetValue(int value) { this.value = value.ToString(); }
        /// <summary>
        /// Stores the recipient's JSON, or an empty string when the recipient has no contact id,
        /// phone or email.
        /// </summary>
        public void SetRecepient(RecepientModel value) { this.value = value.ToString(); }
        /// <summary>
        /// A null Uri stores null, which AsUri later reads as Uri.Empty.
        /// </summary>
        public void SetValue(Uri value) { this.value = value?.ToString(); }

        public void Update()
        {
            int index = -1;
            string[] items = Application.Context.Resources.GetStringArray(Resource.Array.settings);
            // Uses the setting id directly as the index into the settings title array.
            title = items[this.settingId];

            switch (SettingId)
            {
                case LANGUAGE:
                    subTitle = Session.LocalName;
                    break;

                case TIME_INTERVAL:
                    string[] timeIntervals = Application.Context.Resources.GetStringArray(Resource.Array.settings_time_interval);
                    // Finds the position of the stored minute count in the minutes array and shows
                    // the label at that same position, so the two resource arrays must list
                    // intervals in the same order.
                    index = Application.Context.Resources.GetIntArray(Resource.Array.settings_time_interval_minutes).ToList().IndexOf(AsInt);
                    subTitle = timeIntervals[index];
                    break;

                case FIRST_WEEK_DAY:
                    string[] dayOfWeek = DateFormatSymbols.Instance.GetWeekdays();
                    // Java weekday names are indexed from 1 for Sunday, so true shows Sunday and
                    // false shows Monday, capitalized.
                    subTitle = AsBool ? dayOfWeek[1] : dayOfWeek[2];
                    subTitle = subTitle.ToCapitalize();
                    break;

                case MOVING_MINUTES:
                    subTitle = AsBool ? Application.Context.Resources.GetString(Resource.String.enable) : Application.Context.Resources.GetString(Resource.String.disable);
                    break;

                case RECEPIENT_REPORTS:
                    var recepient = AsRecepient;
                    // With a contact id, shows the name followed by the phone and the email on
                    // their own lines, trimmed. Without one, only the phone and the email are
                    // shown.
                    if (recepient != null && recepient.ContactId.HasValue)
                    {
                        subTitle = $"{recepient.ContactName} {(!string.IsNullOrEmpty(recepient.Phone) ? "\n" + recepient.Phone : string.Empty)} {(!string.IsNullOrEmpty(recepient.Email) ? "\n" + recepient.Email : string.Empty)}";
                        subTitle = subTitle.Trim();
                    }
                    else
                    {
                        if (recepient == null)
                            subTitle = Application.Context.Resources.GetString(Resource.String.none);
                        else
                            subTitle = $"{(!string.IsNullOrEmpty(recepient.Phone) ? recepient.Phone : string.Empty)} {(!string.IsNullOrEmpty(recepient.Email) ? "\n" + recepient.Email : string.Empty)}";
                    }
                    break;

                case LUMINODIODE_INDEX:
                    string[] colors = Application.Context.Resources.GetStringArray(Resource.Array.spinner_luminodiode_array);
                    // Uses the stored integer directly as the index into the colour labels.
                    index = AsInt;
                    subTitle = colors[index];
                    break;

                case VIBRETE_INDEX:
                    string[] vibretes = Application.Context.Resources.GetStringArray(Resource.Array.spinner_vibration_array);
                    // Non-numeric text falls back to the first label, and the stored value is left
                    // unchanged.
                    try { index = AsInt; }
                    catch { index = 0; }
                    subTitle = vibretes[index];
                    break;

                case RINGTONE:
                    // Disposes the ringtone once its title is read; a null ringtone gives an empty
                    // subtitle.
                    using (var ringtone = RingtoneManager.GetRingtone(Application.Context, AsUri))
                        subTitle = ringtone?.GetTitle(Application.Context) ?? string.Empty;
                    break;

                case IS_ALERT_INSISTENT:
                    // This entry and the feedback, remove-data and sync entries below show fixed
                    // resource text whatever the stored value.
                    subTitle = Application.Context.Resources.GetString(Resource.String.setting_alert_insistent_title);
                    break;

                case SCREEN_ORIENTATION_INDEX:
                    string[] orientations = Application.Context.Resources.GetStringArray(Resource.Array.spinner_signal_screen_array);
                    // Here non-numeric text also resets the stored value to "0", so the first
                    // option is what gets read back afterwards.
                    try { index = AsInt; }
                    catch { index = 0; value = index.ToString(); }
                    subTitle = orientations[index];
                    break;

                case FEEDBACK:
                    subTitle = Application.Context.Resources.GetString(Resource.String.feedback_message);
                    break;

                case REMOVE_DATA:
                    subTitle = Application.Context.Resources.GetString(Resource.String.setting_clean_data);
                    break;

                case SYNCHRONIZE_DATA:
                    subTitle = Application.Context.Resources.GetString(Resource.String.synchronization_message);
                    break;
            }
        }
    }
}
