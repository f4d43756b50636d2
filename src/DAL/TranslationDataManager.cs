/*
 * Gives the translation storage commands an event-based interface keyed by language code. Each
 * public method creates a command bound to this manager's database, sets its Language, subscribes
 * a private handler and executes it. The handler then detaches, reads the command's result and
 * raises the matching public event. OnLangUpdated, OnTranslationsAdded and
 * OnTranslationValuesRemoved start with an empty delegate, so their handlers invoke them directly.
 */
using System;
using System.Collections.Generic;

using Cybebex.DAL;
using Cybebex.DAL.Commands;
using Cybebex.DL;
using Cybebex.DL.Tables;
using Cybebex.SAL.Responses;

namespace Cybebex.DAL
{
	public class TranslationDataManager : ADatabaseManager
	{
		public TranslationDataManager (CybebexDatabase database):base(database)
		{
		}

		/// <summary>
		/// The empty delegate keeps the invocation list non-null, so Invoke works with no
		/// subscribers attached.
		/// </summary>
		public event EventHandler OnLangUpdated = delegate {};

		public event EventHandler<OnGotTimeStampEventArgs> OnGotTimeStamp;
		public event EventHandler OnTranslationsAdded = delegate {};
		public event EventHandler OnTranslationValuesRemoved = delegate {};
		public event EventHandler<OnGotTranslationValuesEventArgs> OnGotTranslationValues;

		public void GetCountryTimeStamp(string lang)
		{
			GetCountryTranslationTimeStamp command = new GetCountryTranslationTimeStamp(this._database);
			command.Language = lang;
			command.OnExecuted += _onGotTimeStamp;
			command.Execute ();
		}

		void _onGotTimeStamp (object sender, EventArgs e)
		{
			GetCountryTranslationTimeStamp command = (GetCountryTranslationTimeStamp)sender;
			command.OnExecuted -= _onGotTimeStamp;
			// Passes the command's integer timestamp for the requested language on to subscribers.
			OnGotTimeStamp.Invoke(this, new OnGotTimeStampEventArgs { TimeStamp = command.TimeStamp});
		}

		public void RemoveTranslationValues(string lang)
		{
			RemoveTranslationValuesCommand command = new RemoveTranslationValuesCommand(this._database);
			command.Language = lang;
			command.OnExecuted += _onTranslationValuesRemoved;
			command.Execute ();
		}

		void _onTranslationValuesRemoved (object sender, EventArgs e)
		{
			RemoveTranslationValuesCommand command = (RemoveTranslationValuesCommand)sender;
			command.OnExecuted -= _onTranslationValuesRemoved;
			this.OnTranslationValuesRemoved.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Unlike the other commands here, InsertTranslations gets its database through a property
		/// rather than its constructor.
		/// </summary>
		public void AddTranslationValues(string lang,TranslationListResponse values)
		{
			InsertTranslations command = new InsertTranslations();
			command.Database = this._database;
			command.Language = lang;
			command.TranslationList = values;
			command.OnExecuted += _onTranslationValuesAdded;
			command.Execute ();
		}

		void _onTranslationValuesAdded (object sender, EventArgs e)
		{
			InsertTranslations command = (InsertTranslations)sender;
			command.OnExecuted -= _onTranslationValuesAdded;
			this.OnTranslationsAdded.Invoke(this, EventArgs.Empty);
		}

		public void GetTranslationValues(string lang)
		{
			GetTranslationValuesCommand command = new GetTranslationValuesCommand(this._database);
			command.Language = lang;
			command.OnExecuted += _onGotTranslationValuesFromCommand;
			command.Execute ();
		}

		void _onGotTranslationValuesFromCommand(object sender, EventArgs e)
		{
			GetTranslationValuesCommand command = (GetTranslationValuesCommand)sender;
			command.OnExecuted -= _onGotTranslationValuesFromCommand;
			this.OnGotTranslationValues.Invoke(this, new OnGotTranslationValuesEventArgs { TranslationValues = command.TranslationValues});
		}

		/// <summary>
		/// TranslationValues holds the rows exactly as the command returned them for the requested
		/// language.
		/// </summary>
		public class OnGotTranslationValuesEventArgs : EventArgs
		{
			public List<TranslationValueTable> TranslationValues { get; set;}
		}

		public class OnGotTimeStampEventArgs : EventArgs
		{
			public int TimeStamp { get; set; }
		}
	}
}
