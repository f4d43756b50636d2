// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds a view tree from the app's
// Resources/layout/<name>.axml. The element name gives the class (Android widgets by short name, the
// app's own views by full name, made by reflection with a (Context, IAttributeSet) constructor);
// android:id="@+id/x" gives Resource.Id.x; plain attributes (text, visibility, orientation, sizes...)
// are read as written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
	public abstract partial class LayoutInflater
	{
		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		static readonly string[] ShortNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
		static Dictionary<string, Type> _viewTypes;

		protected LayoutInflater(Context context) { Context = context; }

		public Context Context { get; private set; }

		public static LayoutInflater From(Context context) { return new PhoneLayoutInflater(context); }

		sealed class PhoneLayoutInflater : LayoutInflater
		{
			public PhoneLayoutInflater(Context context) : base(context) { }
		}

		public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var doc = Load(resource);
			var top = doc.Root;
			if (top.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(top, root);
				return root;
			}
			var view = Create(top, root);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		static XDocument Load(int resource)
		{
			string name = ResourceTable.NameOf(resource);
			if (name == null) throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
			string dir = Path.Combine(ResourceTable.ResourceFolder, "layout");
			foreach (var ext in new[] { ".axml", ".xml" })
			{
				string file = Path.Combine(dir, name + ext);
				if (File.Exists(file)) return XDocument.Load(file);
			}
			// file names of layouts are matched without regard to case, as aapt does for Xamarin.
			if (Directory.Exists(dir))
				foreach (var file in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
						return XDocument.Load(file);
			throw new Resources.NotFoundException("layout/" + name + " not found in " + dir);
		}

		static string Attr(XElement e, string name)
		{
			return (string)e.Attribute(AndroidNs + name) ?? (string)e.Attribute(name);
		}

		View Create(XElement e, ViewGroup parent)
		{
			string tag = e.Name.LocalName;
			if (tag == "include")
			{
				int layout = ResourceTable.IdOfReference((string)e.Attribute("layout"));
				var included = Inflate(layout, parent, false);
				int id = ResourceTable.IdOfReference(Attr(e, "id"));
				if (id != 0) included.Id = id;
				// Either width or height is enough here to replace the included root's layout
				// params, the other becoming wrap_content; the real inflater uses them only when
				// both are given.
				ApplyLayoutParams(e, included, true);
				string vis = Attr(e, "visibility");
				if (vis != null) included.Visibility = ParseVisibility(vis);
				return included;
			}
			if (tag == "view") tag = (string)e.Attribute("class");

			var type = FindViewType(tag);
			if (type == null) throw new InflateException("Binary XML file: Error inflating class " + tag);
			// The constructor gets an empty attribute set, so XML attributes reach the view only
			// through Apply after construction, unlike the real inflater, whose views read them in
			// their constructors.
			var view = Construct(type, new XmlAttributeSet());
			Apply(e, view);
			if (view is ViewGroup g) AddChildren(e, g);
			return view;
		}

		void AddChildren(XElement e, ViewGroup parent)
		{
			foreach (var child in e.Elements())
			{
				// The real inflater gives focus to the parent for requestFocus; the stub drops the
				// element.
				if (child.Name.LocalName == "requestFocus") continue;
				var v = Create(child, parent);
				parent.AddView(v);
			}
		}

		View Construct(Type type, IAttributeSet attrs)
		{
			var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
			try
			{
				if (ctor != null) return (View)ctor.Invoke(new object[] { Context, attrs });
				// Falls back to a (Context) constructor, which the real inflater does not; there
				// the two-argument constructor is required.
				ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
				if (ctor != null) return (View)ctor.Invoke(new object[] { Context });
			}
			catch (TargetInvocationException ex)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}
			throw new InflateException("Binary XML file: Error inflating class " + type.FullName + ": no (Context, IAttributeSet) constructor");
		}

		static Type FindViewType(string tag)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				if (_viewTypes == null || pass == 1)
				{
					// Names are matched without regard to case here, while the real inflater needs
					// the exact class name.
					var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
					foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
					{
						if (asm.IsDynamic) continue;
						Type[] types;
						try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
						foreach (var t in types)
						{
							if (t.IsAbstract || !typeof(View).IsAssignableFrom(t) || t.FullName == null) continue;
							map[t.FullName.Replace('+', '.')] = t;
							if (ShortNamespaces.Contains(t.Namespace)) map[t.Name] = t;
						}
					}
					_viewTypes = map;
				}
				Type found;
				if (_viewTypes.TryGetValue(tag, out found)) return found;
				if (tag.StartsWith("com.google.", StringComparison.Ordinal) && _viewTypes.TryGetValue(tag.Substring(11), out found)) return found;
			}
			return null;
		}

		/// <summary>
		/// Only the attributes below are applied; the real views read every attribute they define.
		/// </summary>
		void Apply(XElement e, View view)
		{
			int id = ResourceTable.IdOfReference(Attr(e, "id"));
			if (id != 0) view.Id = id;
			ApplyLayoutParams(e, view, false);
			string v;
			if ((v = Attr(e, "visibility")) != null) view.Visibility = ParseVisibility(v);
			if ((v = Attr(e, "enabled")) != null) view.Enabled = v == "true";
			if ((v = Attr(e, "clickable")) != null) view.Clickable = v == "true";
			if ((v = Attr(e, "alpha")) != null) view.Alpha = ParseFloat(v);
			if (view is global::Android.Widget.TextView tv)
			{
				if ((v = Attr(e, "text")) != null) tv.Text = ResolveString(v);
				if ((v = Attr(e, "hint")) != null) tv.Hint = ResolveString(v);
			}
			if (view is global::Android.Widget.CompoundButton cb && (v = Attr(e, "checked")) != null) cb.Checked = v == "true";
			if (view is global::Android.Widget.ImageView iv && (v = Attr(e, "src")) != null && v.StartsWith("@drawable/")) iv.SetImageResource(ResourceTable.IdOfReference(v));
			if (view is global::Android.Widget.LinearLayout ll && (v = Attr(e, "orientation")) != null)
				ll.Orientation = v == "vertical" ? global::Android.Widget.Orientation.Vertical : global::Android.Widget.Orientation.Horizontal;
		}

		static void ApplyLayoutParams(XElement e, View view, bool onlyIfGiven)
		{
			string w = Attr(e, "layout_width"), h = Attr(e, "layout_height");
			if (onlyIfGiven && w == null && h == null) return;
			var lp = new ViewGroup.MarginLayoutParams(w == null ? ViewGroup.LayoutParams.WrapContent : ParseSize(w), h == null ? ViewGroup.LayoutParams.WrapContent : ParseSize(h));
			string m;
			if ((m = Attr(e, "layout_margin")) != null) { int p = ParseDimension(m); lp.SetMargins(p, p, p, p); }
			if ((m = Attr(e, "layout_marginLeft")) != null) lp.LeftMargin = ParseDimension(m);
			if ((m = Attr(e, "layout_marginTop")) != null) lp.TopMargin = ParseDimension(m);
			if ((m = Attr(e, "layout_marginRight")) != null) lp.RightMargin = ParseDimension(m);
			if ((m = Attr(e, "layout_marginBottom")) != null) lp.BottomMargin = ParseDimension(m);
			view.SetLayoutParamsQuiet(lp);
		}

		static ViewStates ParseVisibility(string v)
		{
			return v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
		}

		string ResolveString(string v)
		{
			if (v.StartsWith("@string/"))
			{
				string value = ResourceTable.ValueOf("string", v.Substring(8));
				return value ?? "";
			}
			return v.Replace("\\n", "\n");
		}

		static int ParseSize(string v)
		{
			if (v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
			if (v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
			return ParseDimension(v);
		}

		static float ParseFloat(string v) { return float.Parse(v, CultureInfo.InvariantCulture); }

		internal static int ParseDimension(string v)
		{
			if (v.StartsWith("@dimen/"))
			{
				v = ResourceTable.ValueOf("dimen", v.Substring(7));
				if (v == null) return 0;
			}
			v = v.Trim();
			string num = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			if (num.Length == 0) return 0;
			float f = ParseFloat(num);
			string unit = v.Substring(num.Length);
			// Units other than dp, dip and sp, such as pt, in or mm, are taken as pixels here; the
			// real inflater converts them.
			if (unit == "dp" || unit == "dip" || unit == "sp") f *= Resources.System.DisplayMetrics.Density;
			return (int)Math.Round(f);
		}
	}

	public class InflateException : global::System.Exception
	{
		public InflateException(string message) : base(message) { }
	}
}
