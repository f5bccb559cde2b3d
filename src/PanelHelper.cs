/*
 * Slides a panel vertically with view property animations: Show moves it back to translation 0 and
 * Hide pushes it down by the dp_50 dimension, each clearing any earlier animation first. UpdateNav
 * sets the text of the Text child in a given view.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;


namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	/// Toolbar or mediaplayer for example.
	/// </summary>
	public class PanelHelper : IDisposable
	{
		private int paddingBottom;
		private readonly ViewGroup panelLayout;

		public PanelHelper(ViewGroup panelLayout)
		{
			this.panelLayout = panelLayout;
			// Distance in pixels that the panel travels down when hidden.
			paddingBottom = (int)Application.Context.Resources.GetDimension(Resource.Dimension.dp_50);
		}

		public void Dispose() {
		}

		public void UpdateNav(View view, string title) {
			using (var titleView = view.FindViewById<TextView>(Resource.Id.Text)) {
				titleView.Text = title;
			}
		}

		/// <summary>
		/// endAction runs through WithEndAction once the panel reaches its shown position.
		/// </summary>
		public void Show(int duration, int delay = 0, Java.Lang.IRunnable endAction = null) {
			panelLayout.ClearAnimation();
			panelLayout.Animate()
				.SetInterpolator(Session.Instance.LinearInterpolator)
				.SetDuration(duration)
				.SetStartDelay(delay)
				.TranslationY(0)
				.WithEndAction(endAction)
				.Start();
		}

		public void Hide(int duration, int delay = 0) {
			panelLayout.ClearAnimation();
			panelLayout.Animate()
				.SetInterpolator(Session.Instance.LinearInterpolator)
				.SetDuration(duration)
				.SetStartDelay(delay)
				.TranslationY(paddingBottom)
				.Start();
		}
	}
}
