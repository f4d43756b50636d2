/*
 * Loads the app configuration through a ConfigParser and keeps the parsed response for the engine,
 * which reads its translation and city timestamps. Init creates the parser, attaches its ready,
 * error and I/O error handlers, and starts the load. Each outcome handler disposes the parser and
 * then calls OnReady. Only a successful load sets _isFullyInitialized, so after a failure the next
 * engine update tries again.
 */
using System;
using Cybebex.BL;
using Cybebex.DAL;
using Cybebex.DL;
using Cybebex.SAL;
using Cybebex.SAL.Responses;
using Cybebex.Tools;
using ConfigResponse = Cybebex.SAL.Responses.ConfigResponse;

namespace Cybebex.BL {
	public class ConfigManager : ADataManager {
		private ConfigResponse _config;
		private ConfigParser _parser;

		public ConfigManager(CybebexDatabase database)
			: base(database) {
		}

		override public void Init() {
			_parser = new ConfigParser();
			_parser.OnReady += _onParserLoaded;
			_parser.OnError += _onErrorConfigParser;
			_parser.OnIOError += _onIOErrorConfigParser;
			_parser.LoadData();
		}

		/// <summary>
		/// Detaches all three handlers before disposing, so the disposed parser's events no longer
		/// reach this manager. Calling it when _parser is already null does nothing.
		/// </summary>
		private void _killParser() {
			if(_parser != null) {
				_parser.OnReady -= _onParserLoaded;
				_parser.OnError -= _onErrorConfigParser;
				_parser.OnIOError -= _onIOErrorConfigParser;
				_parser.Dispose();
				_parser = null;
			}
		}

		private void _onErrorConfigParser(object sender, ConfigParser.OnErrorEventArgs e) {
			_killParser();
			Logger.error(this, "_onErrorConfigParser", e.Code, e.Description);
			OnReady(System.EventArgs.Empty);
		}

		private void _onIOErrorConfigParser(object sender, EventArgs e) {
			_killParser();
			Logger.error(this, "_onIOErrorConfigParser");
			OnReady(System.EventArgs.Empty);
		}

		/// <summary>
		/// The data is stored before _killParser runs, and ConfigResponse returns null until a load
		/// has succeeded.
		/// </summary>
		private void _onParserLoaded(object sender, ConfigParser.OnReadyEventArgs e) {
			_config = e.Data;
			_isFullyInitialized = true;
			_killParser();

			OnReady(System.EventArgs.Empty);
		}

		public ConfigResponse ConfigResponse {
			get {
				return _config;
			}
		}
	}
}
