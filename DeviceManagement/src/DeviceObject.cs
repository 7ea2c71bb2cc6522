/*
 * Base class for device data that validates itself through IDataErrorInfo and reads and writes
 * itself as XML. Subclasses supply their checks through CreateChecks. GetBrokenChecks builds those
 * checks once, then re-runs them on every query. The indexer and Error join the descriptions of
 * failing checks into newline-separated text, or null when none fail, and IsValid is true exactly
 * when that text is null. Subclasses implement the XML read and write, using AddXmlNode and
 * GetIntValue as helpers.
 */
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Timer = System.Threading.Timer;
using System.Xml;

using System;

namespace DeviceManagement {
	public abstract class DeviceObject : IDataErrorInfo {

		#region Regular expressions for data checking

		public static readonly String RegExpIp = "^([01]?[0-9][0-9]?|2[0-4][0-9]|25[0-5])\\.([01]?[0-9][0-9]?|2[0-4][0-9]|25[0-5])\\.([01]?[0-9][0-9]?|2[0-4][0-9]|25[0-5])\\.([01]?[0-9][0-9]?|2[0-4][0-9]|25[0-5])$";

		/// <summary>
		/// Six two-digit hex pairs joined by hyphens, e.g. "00-1A-2B-3C-4D-5E"; colons or a
		/// single-digit pair fail.
		/// </summary>
		public static readonly String RegExpMac = "^([0-9a-fA-F][0-9a-fA-F]-[0-9a-fA-F][0-9a-fA-F]-[0-9a-fA-F][0-9a-fA-F]-[0-9a-fA-F][0-9a-fA-F]-[0-9a-fA-F][0-9a-fA-F]-[0-9a-fA-F][0-9a-fA-F])$";
		#endregion
		
		#region Validation
		List<Check> _rules;
		protected virtual List<Check> CreateChecks() {
			return new List<Check>();
		}

		public virtual bool IsValid {
			get {
				return Error == null;
			}
		}
		public virtual string Error {
			get {
				// The empty property name collects the broken checks of every property.
				string e = this[string.Empty];
				if (e != null && e.Trim().Length == 0)
					e = null;
				return e;
			}
		}
		/// <summary>
		/// An empty or whitespace name selects every property; two broken checks "A" and "B" give
		/// "A", a newline, "B" after the final trim.
		/// </summary>
		public virtual string this[string propertyName] {
			get {
				string s = string.Empty;
				propertyName = CleanString(propertyName);
				foreach (Check rule in GetBrokenChecks(propertyName)) {
					if (propertyName.Length == 0 || rule.PropertyName == propertyName) {
						s += rule.Description;
						s += System.Environment.NewLine;
					}
				}
				s = s.Trim();
				if (s.Length == 0)
					s = null;
				return s;
			}
		}

		#region Helpers
		public virtual ReadOnlyCollection<Check> GetBrokenChecks() {
			return GetBrokenChecks(string.Empty);
		}
		public virtual ReadOnlyCollection<Check> GetBrokenChecks(String property) {
			property = CleanString(property);
			// Checks are built once on first use and cached for the life of the object.
			if (_rules == null) {
				_rules = new List<Check>();
				_rules.AddRange(CreateChecks());
			}
			List<Check> list = new List<Check>();
			// Validate returning false marks a broken check; because checks run on each call, the
			// result follows the object's current property values.
			foreach (Check rule in _rules) {
				if (rule.PropertyName == property || property.Length == 0) {
					bool isInvalid = !rule.Validate(this);
					if (isInvalid)
						list.Add(rule);
				}
			}
			return list.AsReadOnly();
		}

		protected static string CleanString(string parameter) {
			return (parameter ?? string.Empty).Trim();
		}
		#endregion 
		#endregion

		#region IO
		public abstract void ReadDataFromXML(XmlNode _node);

		public abstract void WriteDataToXML(XmlElement parent, XmlDocument xmlDoc);

		public static void AddXmlNode(XmlElement parent, XmlDocument xmlDoc, String elmName, String value) {
			XmlElement elem = xmlDoc.CreateElement(elmName);
			elem.InnerText = value;
			parent.AppendChild(elem);
		}


		/// <summary>
		/// Returns 0 for null or unparsable input, the same as a real "0".
		/// </summary>
		public static int GetIntValue(String inValue) {
			int value = 0;
			bool ok = int.TryParse(inValue, out value);
			return value;
		}
		#endregion

		#region container handling

		/// <summary>
		/// Base devices allow one container; subclasses override to allow more.
		/// </summary>
		public virtual int MaximalContainerCount() {
			return 1;
		}

		#endregion

	}

}
