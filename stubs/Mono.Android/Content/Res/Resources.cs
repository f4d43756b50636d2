// Stand-in for Mono.Android's Android.Content.Res: the app's resource ids (read from its generated
// Resource class, as Xamarin's ResourceIdManager finds it), values from Resources/values/*.xml and
// assets from the Assets folder beside the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
	public static class ResourceTable
	{
		static readonly object _lock = new object();
		static Dictionary<string, int> _ids;           // "type/name" -> id
		static Dictionary<int, string> _names;         // id -> name
		static Dictionary<string, string> _values;     // "type/name" -> raw value from values/*.xml

		internal static string ResourceFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		internal static string AssetFolder { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

		static void Load()
		{
			if (_ids != null) return;
			lock (_lock)
			{
				if (_ids != null) return;
				var ids = new Dictionary<string, int>();
				var names = new Dictionary<int, string>();
				bool found = false;
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.IsDynamic) continue;
					Type[] all;
					try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
					foreach (var t in all)
					{
						if (t.Name != "Resource" || t.IsNested || t.GetNestedType("Id") == null) continue;
						found = true;
						foreach (var nested in t.GetNestedTypes())
						{
							if (nested.Name == "Styleable") continue;
							string type = nested.Name.ToLowerInvariant();
							if (type == "animation") type = "anim";
							else if (type == "attribute") type = "attr";
							else if (type == "boolean") type = "bool";
							else if (type == "dimension") type = "dimen";
							foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
							{
								if (f.FieldType != typeof(int)) continue;
								int v = f.IsLiteral ? (int)f.GetRawConstantValue() : (int)f.GetValue(null);
								ids[type + "/" + f.Name] = v;
								if (!names.ContainsKey(v)) names[v] = f.Name;
							}
						}
					}
					if (found) break;
				}
				// Looked for again later if the app's assembly is not loaded yet.
				if (!found) return;
				_names = names; _ids = ids;
			}
		}

		public static int IdOf(string type, string name)
		{
			Load();
			int v;
			return _ids != null && _ids.TryGetValue(type + "/" + name, out v) ? v : 0;
		}

		public static string NameOf(int id)
		{
			Load();
			string n;
			return _names != null && _names.TryGetValue(id, out n) ? n : null;
		}

		// "@+id/x", "@id/x", "@android:id/x" -> the app's id (0 when unknown)
		internal static int IdOfReference(string reference)
		{
			if (string.IsNullOrEmpty(reference) || reference[0] != '@') return 0;
			string r = reference.Substring(1).Replace("+", "");
			if (r.StartsWith("android:")) return 0;
			int slash = r.IndexOf('/');
			if (slash < 0) return 0;
			return IdOf(r.Substring(0, slash), r.Substring(slash + 1));
		}

		static void LoadValues()
		{
			if (_values != null) return;
			var values = new Dictionary<string, string>();
			string dir = Path.Combine(ResourceFolder, "values");
			if (Directory.Exists(dir))
			{
				foreach (var file in Directory.GetFiles(dir, "*.xml"))
				{
					XDocument doc;
					try { doc = XDocument.Load(file); } catch (Exception) { continue; }
					foreach (var e in doc.Root.Elements())
					{
						string name = (string)e.Attribute("name");
						if (name == null) continue;
						string type = e.Name.LocalName;
						if (type == "item") type = (string)e.Attribute("type") ?? "item";
						values[type + "/" + name] = e.Value;
					}
				}
			}
			_values = values;
		}

		// The raw value of a values/*.xml entry, following @type/name references.
		internal static string ValueOf(string type, string name)
		{
			LoadValues();
			string v;
			for (int i = 0; i < 10 && _values.TryGetValue(type + "/" + name, out v); i++)
			{
				if (v == null || !v.StartsWith("@") || v.IndexOf('/') < 0) return v;
				string r = v.Substring(1);
				type = r.Substring(0, r.IndexOf('/'));
				name = r.Substring(r.IndexOf('/') + 1);
			}
			return null;
		}
	}

	public class Resources : global::Java.Lang.Object
	{
		/// <summary>
		/// Android's Resources.System holds only the framework's resources, but this one reads the
		/// app's own table, so app ids resolve through it.
		/// </summary>
		public static Resources System { get; } = new Resources();

		public Resources() { }

		public global::Android.Util.DisplayMetrics DisplayMetrics { get; } = new global::Android.Util.DisplayMetrics();

		static string Require(int id, string type)
		{
			string name = ResourceTable.NameOf(id);
			if (name == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			string v = ResourceTable.ValueOf(type, name);
			if (v == null) throw new NotFoundException("Resource " + type + "/" + name + " (#0x" + id.ToString("x") + ") has no value");
			return v;
		}

		public string GetString(int id) { return Unescape(Require(id, "string")); }

		public global::Android.Graphics.Color GetColor(int id)
		{
			return new global::Android.Graphics.Color(ParseColor(Require(id, "color")));
		}

		public global::Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			if (ResourceTable.NameOf(id) == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return new global::Android.Graphics.Drawables.ResourceDrawable(id);
		}

		/// <summary>
		/// defPackage is ignored, and unlike Android a name with a "package:type/" prefix is not
		/// split, so only a bare name with its type is found.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			return ResourceTable.IdOf(defType, name);
		}

		static string Unescape(string s)
		{
			if (s == null) return null;
			s = s.Trim();
			if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
			return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
		}

		internal static int ParseColor(string v)
		{
			v = v.Trim().TrimStart('#');
			if (v.Length == 3 || v.Length == 4) v = string.Concat(v.Select(c => new string(c, 2)));
			uint argb = uint.Parse(v, global::System.Globalization.NumberStyles.HexNumber);
			if (v.Length == 6) argb |= 0xFF000000;
			return unchecked((int)argb);
		}

		/// <summary>
		/// This derives from System.Exception, not from a Java runtime exception as in
		/// Xamarin.Android, so handlers for Java exceptions miss it.
		/// </summary>
		public class NotFoundException : global::System.Exception
		{
			public NotFoundException(string message) : base(message) { }
		}
	}

	public class AssetManager : global::Java.Lang.Object
	{
		public Stream Open(string fileName)
		{
			return File.OpenRead(Path.Combine(ResourceTable.AssetFolder, fileName));
		}
	}
}
