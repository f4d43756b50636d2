/*
 * Loads edito slides for an activity with the same flow as the dialog version. _loadData builds an
 * EditoSlidesParser for the subclass-set _type, and each outcome releases the parser before
 * running _buildContent or _onErrorWebservice on the UI thread. Unlike the dialog, a stop during
 * loading is remembered and the load starts again on restart.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;

using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Constants;
using Cybebex.BL;

namespace Cybebex
{
	public abstract class AEditoSlidesParserActivity : ACybebexActivity
	{
		EditoSlidesParser _parser;
		/// <summary>
		/// True when OnStop found a parser still running, meaning its result was dropped.
		/// </summary>
		bool _stoppedWhileLoading;
		protected EditoSlidesType _type;

		protected abstract void _buildContent (List<EditoSlidesItem> items);
		protected abstract void _onErrorWebservice ();

		protected AEditoSlidesParserActivity () : base()
		{
		}

		#region lifecycle

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
		}


		protected void _loadData()
		{
			_killParser ();
			_parser = new EditoSlidesParser ();
			_parser.OnReady += OnDataLoaded;
			_parser.OnError += OnDataErrorLoading;
			_parser.OnIOError += OnDataIOError;
			// _type must be set by the subclass before _loadData is called.
			_parser.Type = _type;
			_parser.LoadData ();
		}

		protected void _reloadData()
		{
			_loadData ();
		}

		void OnDataLoaded (object sender, AParser<EditoSlidesResponse>.OnReadyEventArgs e)
		{
			_killParser ();
			RunOnUiThread (() => _buildContent(e.Data.Items));
		}

		void OnDataErrorLoading (object sender, AParser<EditoSlidesResponse>.OnErrorEventArgs e)
		{
			_killParser ();
			RunOnUiThread (() => _onErrorWebservice ());
		}

		void OnDataIOError (object sender, System.EventArgs e)
		{
			_killParser ();
			RunOnUiThread (() => _onErrorWebservice ());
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

		protected override void OnStop ()
		{
			base.OnStop ();
			// Checked before _killParser, which nulls _parser, so it still tells whether a load
			// was in flight.
			_stoppedWhileLoading = _parser != null;
			_killParser ();
		}
		protected override void OnRestart ()
		{
			base.OnRestart ();
			if (_stoppedWhileLoading)
				_loadData ();
		}
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			_killParser ();
		}

		#endregion
	}
}
