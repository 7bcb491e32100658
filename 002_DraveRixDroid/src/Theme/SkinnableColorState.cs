/*
 * Passes state sets and their colors straight to ColorStateList, adding nothing else.
 */
using Android.Content.Res;
using Android.Graphics;
using View = Android.Views.View;


namespace DraveRix.Droid.Theme
{
    public class SkinnableColorState : ColorStateList //extends ColorStateList
    {
        public SkinnableColorState(int[][] states, int[] colors) : base(states, colors)
        {

        }
    }
}
