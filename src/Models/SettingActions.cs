/*
 * An enum whose members take their values from SettingModel's row-id constants, so an action and
 * its settings row share one number and a row id can be cast straight to its action and back.
 */
namespace Org.Fenvivel.JwPlanner.Models
{
    /// <summary>
    /// The settings list's actions; each value is the SettingModel id of its row.
    /// </summary>
    public enum SettingActions
    {
        LANGUAGE = SettingModel.LANGUAGE,
        FIRST_DAY_WEEK = SettingModel.FIRST_WEEK_DAY,
        MINUTES_INTERVAL = SettingModel.TIME_INTERVAL,
        MOVING_MINUTES = SettingModel.MOVING_MINUTES,
        RECEPIENT_DATA = SettingModel.RECEPIENT_REPORTS,
        ALERT_VIBRATION = SettingModel.VIBRETE_INDEX,
        ALERT_EXPAND = SettingModel.LUMINODIODE_INDEX,
        ALERT_RINGTONE = SettingModel.RINGTONE,
        ALERT_MINUTES = SettingModel.IS_ALERT_INSISTENT,
        SCREEN_ORIENTATION = SettingModel.SCREEN_ORIENTATION_INDEX,
        FEEDBACK_REPORT = SettingModel.FEEDBACK,
        DELETE_DB = SettingModel.REMOVE_DATA,
        AUTOMATIC_BACKUP = SettingModel.SYNCHRONIZE_DATA,
    }
}
