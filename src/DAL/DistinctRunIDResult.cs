  
/*
 * A plain holder pairing a run identifier with its city identifier, with no logic.
 */
namespace Cybebex.DAL
{
	public sealed class DistinctRunIDResult
	{
		public DistinctRunIDResult(){
	
		}

		public int idRun {
			get ;
			set ;
		}

		public int idCity {
			get;
			set ;
		}
	}
}
