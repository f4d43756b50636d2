/*
 * A ScrollView that stops taking over a gesture once the gesture has moved further sideways than
 * up and down, which leaves horizontal swipes to its children.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Cybebex.Utils
{
    class ScrollViewVertical : ScrollView
    {
        private float xDistance, yDistance, lastX, lastY;

        public ScrollViewVertical(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    xDistance = yDistance = 0f;
                    lastX = ev.GetX();
                    lastY = ev.GetY();
                    break;

                // Distances add up from the last Down. For example, moves of (10,3) and then (5,4)
                // total 15 across and 7 down, so false is returned and the child keeps the
                // gesture.
                case MotionEventActions.Move:
                    float curX = ev.GetX();
                    float curY = ev.GetY();
                    xDistance += System.Math.Abs(curX - lastX);
                    yDistance += System.Math.Abs(curY - lastY);
                    lastX = curX;
                    lastY = curY;

                    if (xDistance > yDistance)
                        return false;
                    break;
            }
            return base.OnInterceptTouchEvent(ev);
        }

    }
}
