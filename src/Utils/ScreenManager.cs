/*
 * Keeps a registry of named screen types and shows one at a time in a holder view through a
 * support FragmentManager. MapView registers a name and a type. ShowFragment builds the screen on
 * first use and hands it the shared navigator, session data, level and menu bar. It then hides the
 * visible screen and adds or shows the requested one. Screens request navigation through their
 * OnPageChange event, which leads back into ShowFragment. FragmentManager and Holder must be set
 * before any screen is shown.
 */
using System;
using Android.Support.V4.App;
using System.Collections.Generic;
using System.Linq;

namespace Cybebex.Utils
{
	internal class ScreenManager : IDisposable
	{
		public class MapViewArgs
		{
			public string Name {get;set;}
			public Type Type {get;set;}
			public ACybebexScreen Instance {get;set;}
		}
		public ScreenManager()
		{
			_mapList = new List<MapViewArgs>();
		}
		
		
		#region properties
		public Screens.MenuBar MenuBar { get; set; }
		public int Level { get; set; }
		public AppSessionData AppSessionData { get; set; }
		public AppNavigator Navigator { get; set; }
		public FragmentManager FragmentManager { get; set; }
		public int Holder { get; set; }
		List<MapViewArgs> _mapList;
		#endregion
		#region methods
		
		public void MapView(Type type, string name )
		{
			_mapList.Add(new MapViewArgs(){Type = type, Name = name});
		}
		
		/// <summary>
		/// Returns the first registered screen that is added and visible, or null. If several are
		/// visible, registration order decides.
		/// </summary>
		public MapViewArgs CurrentFragment
		{
			get
			{
				return _mapList.Count > 0 ? _mapList.FirstOrDefault(f => f.Instance != null && f.Instance.IsAdded && f.Instance.IsVisible) : null;
			}
		}
		
		public Fragment FragmentByTag(string name)
		{
			return FragmentManager.FindFragmentByTag(name);
		}
		
		#region screen change
		
		public void Back()
		{
			if (CurrentFragment != null)
			{
				CurrentFragment.Instance.Back();
			}
		}
		
		public void DestroyHistory()
		{
			FragmentManager.PopBackStack();
		}
		
		public void ShowFragment(string fragmentName, bool addToBackStack = false, Android.OS.Bundle args = null)
		{
			if (_mapList != null)
			{
				ACybebexScreen screen = null;
				// An unregistered name leaves screen null and returns without a transaction; a
				// screen that is already visible returns too.
				var fragment = _mapList.FirstOrDefault(m => m.Name == fragmentName);
				if (fragment != null)
				{
					if (fragment.Instance == null)
					{
						// The registered type needs a public parameterless constructor. The
						// instance is stored and reused on later calls.
						screen = (ACybebexScreen)System.Activator.CreateInstance(fragment.Type);
						screen.Navigator = Navigator;
						screen.AppSessionData = AppSessionData;
						screen.Level = Level;
						screen.Menu = MenuBar;
						screen.Path = fragmentName;
						fragment.Instance = screen;
						screen.OnPageChange += _onPageChange;
					}
					else
					{
						screen = fragment.Instance;
					}
					if (args != null)
					{
						screen.FragmentArguments = args;
					}
				}
				
				if (screen == null ||( screen != null && screen.IsVisible))
				{
					return;
				}
				if (screen == null)
				{
					return;
				}
				FragmentTransaction transaction = FragmentManager.BeginTransaction();
				// If nothing is visible, the screen is added. Otherwise the current screen is
				// hidden, and the requested one is shown if the manager already holds its tag or
				// added if it doesn't.
				var current = CurrentFragment != null ? CurrentFragment.Instance : null;
				if (current == null)
				{
					transaction.Add(Holder,screen, fragmentName);
					
				}
				else
				{
					var existing = FragmentManager.FindFragmentByTag(fragmentName);
					transaction.Hide(CurrentFragment.Instance);
					if(existing != null)
					{
						if (existing.IsHidden)
						{
							transaction.Show(existing);
						}
					}
					else
					{
						if (current != screen)
						{
							transaction.Add(Holder,screen, fragmentName);
						}
					}
				}
				// A failed commit is only written to the console, and the caller isn't told.
				try
				{
					transaction.Commit();
					
				}
				catch (Exception e)
				{
					Console.WriteLine("ScreenManager : " + e.Message);
				}
			}
		}
		
		private void _onPageChange (object sender, OnPageChangeArgs e)
		{
			ShowFragment(e.Page, e.addToBackStack, e.args);
		}
		
		public void Clear()
		{
			FragmentTransaction transaction = FragmentManager.BeginTransaction();
			
			foreach (var m in _mapList)
			{
				if (m.Instance != null)
				{
					transaction.Hide(m.Instance);
				}
			}
			// Hides every screen created so far. Allowing state loss avoids the exception a plain
			// commit throws after the activity has saved its state.
			transaction.CommitAllowingStateLoss();
		}
		
		/// <summary>
		/// Drops the shared references and sets Holder and Level to -1; registered screens and
		/// their handlers stay.
		/// </summary>
		public void Dispose()
		{
			FragmentManager = null;
			this.Navigator = null;
			this.AppSessionData = null;
			
			MenuBar = null;
			Holder = -1;
			Level = -1;
		}
		
		#endregion
		#endregion
		
	}
}
