/*
 * Loads edito slides inside a full-screen dialog fragment and hands them to subclasses. _loadData
 * creates one EditoSlidesParser, subscribes to its three outcomes and starts it. Whichever outcome
 * fires first releases the parser, then calls _buildContent or _onErrorWebservice on the UI
 * thread. _reloadData repeats the last requested type. OnStop drops any parser still running, so a
 * load cut off by a stop gives no callback.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DialogFragment = Android.Support.V4.App.DialogFragment;

using Cybebex.Screens.Dialogs;
using Cybebex.Constants;
using Cybebex.SAL;
using Cybebex.SAL.Responses;

namespace Cybebex
{
	public abstract class AEditoSlidesLoaderDialogFragment : ADialogScreen
	{
		EditoSlidesParser _parser;
		EditoSlidesType _type;

		protected abstract void _buildContent (List<EditoSlidesItem> items);
		protected abstract void _onErrorWebservice ();

		public AEditoSlidesLoaderDialogFragment ()
		{
			// full screen dialog
			SetStyle(Resource.Style.myBackgroundStyle, Android.Resource.Style.Theme);
		}

		protected void _loadData(EditoSlidesType type)
		{
			// Stored so _reloadData can ask for the same type again.
			_type = type;
			// Releases any earlier parser first, so only one load is live and a stale one cannot
			// call back.
			_killParser ();
			_parser = new EditoSlidesParser ();
			_parser.OnReady += OnDataLoaded;
			_parser.OnError += OnDataErrorLoading;
			_parser.OnIOError += OnDataIOError;
			_parser.Type = type;
			_parser.LoadData ();
		}

		protected void _reloadData()
		{
			_loadData (_type);
		}

		void OnDataLoaded (object sender, AParser<EditoSlidesResponse>.OnReadyEventArgs e)
		{
			_killParser ();
			Activity.RunOnUiThread (() => _buildContent(e.Data.Items));
		}

		void OnDataErrorLoading (object sender, AParser<EditoSlidesResponse>.OnErrorEventArgs e)
		{
			_killParser ();
			Activity.RunOnUiThread (() => _onErrorWebservice ());
		}

		void OnDataIOError (object sender, System.EventArgs e)
		{
			_killParser ();
			Activity.RunOnUiThread (() => _onErrorWebservice ());
		}

		void _killParser ()
		{
			// parser return an error
			if (_parser != null) {
				_parser.OnReady -= OnDataLoaded;
				_parser.OnError -= OnDataErrorLoading;
				_parser.OnIOError -= OnDataIOError;
				_parser.Dispose ();
				_parser = null;
			}
		}

		public override void OnStop ()
		{
			base.OnStop ();
			_killParser ();
		}


	}
}
