/*
 * Base of the data managers, holding the database given to it.
 */
using Cybebex.DL;

namespace Cybebex.DAL
{
	public abstract class ADatabaseManager
	{
		protected CybebexDatabase _database;

		protected ADatabaseManager (CybebexDatabase database)
		{
			_database = database;
		}
	}
}
