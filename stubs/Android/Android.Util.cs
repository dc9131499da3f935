// Stand-in for Android.Util: the attribute set a view's (Context, IAttributeSet) constructor gets, read
// from the layout XML element the inflater is building, the display's metrics, TypedValue's unit
// conversion, and the web-address pattern.
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		int AttributeCount { get; }
		string IdAttribute { get; }
		string PositionDescription { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string @namespace, string name);
		bool GetAttributeBooleanValue(string @namespace, string attribute, bool defaultValue);
		float GetAttributeFloatValue(string @namespace, string attribute, float defaultValue);
		int GetAttributeIntValue(string @namespace, string attribute, int defaultValue);
		int GetAttributeResourceValue(int index, int defaultValue);
		int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue);
	}

	// The stand-in's display: density 1, so a dp is a pixel.
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 1f;
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}

	public class TypedValue : Java.Lang.Object
	{
		// A size in the unit to pixels (an sp counts as a dp: the font scale is 1).
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
		{
			ComplexUnitType.Px => value,
			ComplexUnitType.Dip or ComplexUnitType.Sp => value * metrics.Density,
			_ => 0f,
		};
	}

	// Values are the XML text ("@string/x" stays a reference; GetAttributeResourceValue gives its number).
	sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly XElement element;
		readonly XAttribute[] attributes;

		public XmlAttributeSet(XElement element)
		{
			this.element = element;
			attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
		}

		public int AttributeCount => attributes.Length;
		public string IdAttribute => Android("id");

		public string PositionDescription
		{
			get
			{
				var line = (IXmlLineInfo)element;
				return $"Binary XML file {HostResources.FileOf(element)} line #{(line.HasLineInfo() ? line.LineNumber : 0)}";
			}
		}

		public string GetAttributeName(int index) => attributes[index].Name.LocalName;
		public string GetAttributeValue(int index) => attributes[index].Value;

		public string GetAttributeValue(string @namespace, string name) => element.Attribute(XName.Get(name, @namespace ?? ""))?.Value;

		internal string Android(string name) => GetAttributeValue(HostResources.AndroidNs, name);
		internal string App(string name) => GetAttributeValue(HostResources.AppNs, name);

		public bool GetAttributeBooleanValue(string @namespace, string attribute, bool defaultValue) =>
			bool.TryParse(GetAttributeValue(@namespace, attribute), out var value) ? value : defaultValue;

		public float GetAttributeFloatValue(string @namespace, string attribute, float defaultValue) =>
			float.TryParse(GetAttributeValue(@namespace, attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

		public int GetAttributeIntValue(string @namespace, string attribute, int defaultValue) =>
			int.TryParse(GetAttributeValue(@namespace, attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

		public int GetAttributeResourceValue(int index, int defaultValue) => Resource(attributes[index].Value, defaultValue);

		public int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue) => Resource(GetAttributeValue(@namespace, attribute), defaultValue);

		static int Resource(string value, int defaultValue) => value != null && value.StartsWith("@") ? HostResources.Reference(value) : defaultValue;
	}
}

namespace Android.Util
{
	public static class Patterns
	{
		// An http(s) address or a bare host name with a dot, as a web address is matched.
		public static readonly Java.Util.Regex.Pattern WebUrl = Java.Util.Regex.Pattern.Compile(@"^((https?://)?[\w-]+(\.[\w-]+)+)(:\d+)?(/\S*)?$");
	}
}
