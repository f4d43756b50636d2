/*
 * Declares the internal class WebInterface, which has no members.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Cybebex.BL;
using Cybebex.Utils;
using Cybebex.Screens;

namespace Cybebex
{
	class WebInterface {

	}

}
