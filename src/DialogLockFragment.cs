using Android.App;
using Android.OS;
using Android.Content;
using AndroidX.Fragment.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Диалотгоовое окно, приостанавливающее события приложения.
    /// </summary>
    public class DialogLockFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Ориентация экрана устройства.
        /// </summary>
        private ScreenOrientation screenOrientation;

        /// <summary>
        /// Флаг выполнения условия, при котором диалоговое окно необходимо закрыть.
        /// </summary>
        protected bool shouldBeClosed;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DialogLockFragment()
        {
            shouldBeClosed = false;
        }

        /// <summary>
        /// Процедура вызывается при запуске диалогового окна.
        /// </summary>
        public override void OnStart()
        {
            // Saves the activity's requested orientation, then pins the current one so the screen
            // does not rotate while the dialog is shown. OnStop puts the saved value back.
            screenOrientation = Activity.RequestedOrientation;
            Activity.RequestedOrientation = Resources.Configuration.Orientation == Orientation.Portrait ? ScreenOrientation.Portrait : ScreenOrientation.Landscape;
            base.OnStart();
        }

        /// <summary>
        /// Процедура вызывается при закрытии диалогового окна.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            // Restores the value saved in OnStart, so the activity rotates freely again once the
            // dialog is gone.
            Activity.RequestedOrientation = screenOrientation;
        }
    }
}
