// Stand-in for the old sqlite-net component's resource class (SQLite.Resource), whose ids the app's
// Resource.Designer.cs updates at start-up. The sqlite-net-pcl package supplies the rest of namespace SQLite.
namespace SQLite
{
	public partial class Resource
	{
		public partial class String
		{
			public static int ApplicationName;
			public static int Hello;
		}
	}
}
