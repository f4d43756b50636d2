/*
 * Makes a ViewPager whose swiping can be switched off at runtime. While SwipeEnable is false,
 * touch handling and touch interception both return false, so the pager neither scrolls nor takes
 * touches from its child views.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Support.V4.View;

namespace Cybebex.Screens
{
    class CybebexViewPager : ViewPager
    {
        /// <summary>
        /// Starts true, so the pager swipes like a stock ViewPager until told otherwise.
        /// </summary>
        private bool _swipeEnable = true;

        public CybebexViewPager(Context context) : base(context) {}
        public CybebexViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool SwipeEnable {
            get {
                return _swipeEnable;
            }
            set {
                _swipeEnable = value;
            }
        }

        public override bool OnTouchEvent(MotionEvent e) {
            if (_swipeEnable) {
                return base.OnTouchEvent(e);
            }
            else {
                return false;
            }
        }
            
        public override bool OnInterceptTouchEvent(MotionEvent ev) {
            if (_swipeEnable)
            {
                return base.OnInterceptTouchEvent(ev);
            }
            else {
                return false;
            }
        }

    }
}
