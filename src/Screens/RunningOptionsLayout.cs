/*
 * Builds a collapsible bar of running-mode buttons (filters, add a spot, locate me) that slides
 * between 95 dp and 0 dp tall. It inflates its layout into itself, starts opened at full height,
 * and a tap on the arrow container toggles it. Open and Close animate the height with a
 * ValueAnimator and swap the arrow images, and _currentState records which of them ran last.
 */
using Android.Animation;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Widget;
using Cybebex.Utils;
using Cybebex.BL;

namespace Cybebex.Screens
{
    class RunningOptionsLayout : RelativeLayout
    {
        /// <summary>
        /// Heights are in dp and are converted to pixels with DisplayUtils.DpToPx each time they
        /// are applied.
        /// </summary>
        private const int OPEN_HEIGHT = 95;
        private const int CLOSE_HEIGHT = 0;

        /// <summary>
        /// State markers compared in Toggle; any state other than CLOSED counts as open.
        /// </summary>
        private const string OPENED = "opened";
        private const string CLOSED = "closed";

        private View _toggleRunningOptionsButton;
        private string _currentState;
        private View view;
        private View _optionsBar;
        private ImageView _arrowUp;
        private ImageView _arrowDown;


        /// <summary>
        /// Every constructor runs Initialize, so the bar works whether it is built in code or
        /// inflated from XML.
        /// </summary>
        public RunningOptionsLayout(Context context) : base(context) {
            Initialize(context);
        }
        public RunningOptionsLayout(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize(context);
        }
        public RunningOptionsLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Inflating with this as the root attaches the layout's views as children of this
            // RelativeLayout.
            view = inflater.Inflate(Resource.Layout.RunningOptionsLayout, this);

            _optionsBar = view.FindViewById(Resource.Id.runningModeOptionsContainer);

            _arrowUp = (ImageView)view.FindViewById(Resource.Id.runningModeArrowUp);
            _arrowDown = (ImageView)view.FindViewById(Resource.Id.runningModeArrowDown);

            // Sets the open height directly, without animation, to match the starting OPENED
            // state.
            ViewGroup.LayoutParams param = _optionsBar.LayoutParameters;

            param.Height = DisplayUtils.DpToPx(Context, OPEN_HEIGHT);

            _optionsBar.LayoutParameters = param;

            _currentState = OPENED;
            // The down arrow shows while the bar is open and the up arrow while it is closed.
            _arrowUp.Visibility = ViewStates.Gone;
            _arrowDown.Visibility = ViewStates.Visible;

            _toggleRunningOptionsButton = view.FindViewById(Resource.Id.runningModeArrowContainer);
            _toggleRunningOptionsButton.Click += (sender, e) =>
            {
                Toggle();
            };

            view.FindViewById<Button>(Resource.Id.runningModeFiltersButton).Text = TranslationManager.GetTranslation("explore-menu-filters", "Filters");
            view.FindViewById<Button>(Resource.Id.runningModeAddSpotButton).Text = TranslationManager.GetTranslation("explore-menu-addaspot", "Add a spot");
            view.FindViewById<Button>(Resource.Id.runningModeLocateMeButton).Text = TranslationManager.GetTranslation("explore-menu-localiseme", "Localise me");
        }

        private void Open()
        {
            ValueAnimator animator = slideAnimator(CLOSE_HEIGHT, OPEN_HEIGHT);
            animator.Start();
            _arrowUp.Visibility = ViewStates.Gone;
            _arrowDown.Visibility = ViewStates.Visible;
            _currentState = OPENED;
        }

        /// <summary>
        /// Public so that owners can collapse the bar; it always animates from the open height down
        /// to zero.
        /// </summary>
        public void Close()
        {
            ValueAnimator animator = slideAnimator(OPEN_HEIGHT, CLOSE_HEIGHT);
            animator.Start();
            _arrowDown.Visibility = ViewStates.Gone;
            _arrowUp.Visibility = ViewStates.Visible;
            _currentState = CLOSED;
        }

        private void Toggle()
        {
            if (_currentState == CLOSED)
            {
                Open();
            }
            else {
                Close();
            }
        }

        /// <summary>
        /// Builds an animator over integer dp heights but does not start it. Each frame converts
        /// the value to pixels and reassigns LayoutParameters, which makes the bar lay out again at
        /// the new height. No duration is set, so the animator's default is used.
        /// </summary>
        private ValueAnimator slideAnimator(int start, int end)
        {
            ValueAnimator animator = ValueAnimator.OfInt(start, end);

            animator.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) => {
                int value = (int)e.Animation.AnimatedValue;

                ViewGroup.LayoutParams param = _optionsBar.LayoutParameters;
                param.Height = DisplayUtils.DpToPx(Context, value);
                _optionsBar.LayoutParameters = param;
            };

            return animator;
        }
    }
}
