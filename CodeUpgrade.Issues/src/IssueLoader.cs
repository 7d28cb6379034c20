/*
 * Turns resolution XML into issue definition objects. Every entry point ends in LoadIssue(string,
 * XElement), which gathers the parameter elements, picks a definition class from the type string,
 * and lets SetParams copy each Name/Value pair onto the matching public property or field through
 * reflection. For moved types and members, the old and new qualified names are split and compared,
 * so one resolution can yield a moved issue, a rename issue, or both. Every method is static and
 * no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Kentico.CodeUpgrade.Issues {
	public class IssueLoader {
		#region Public Interface
		/// <summary>
		/// Collects issues from every Resolution element at any depth, in document order. A
		/// Resolution without a Type child makes LoadIssue throw, which stops the whole load.
		/// </summary>
		public static List<IIssueDefinition> LoadAllIssuesFromFile(string xmlFilePath) {
			List<IIssueDefinition> issues = new List<IIssueDefinition>();
			var root = XDocument.Load(xmlFilePath);
			foreach (var resolution in root.Descendants("Resolution")) {
				var issueToAdd = LoadIssue(resolution);
				// List.Remove takes out at most one null entry before the results are appended.
				issueToAdd.Remove(null);
				issues.AddRange(issueToAdd);
			}

			return issues;
		}

		/// <summary>
		/// Parses one Resolution element from text; malformed XML makes XElement.Parse throw.
		/// </summary>
		public static List<IIssueDefinition> ParseIssue(string issueXml) {
			return LoadIssue(XElement.Parse(issueXml));
		}

		/// <summary>
		/// The parsed text itself serves as the Parameters element, so its descendants are read as
		/// parameter nodes and the type comes from the separate argument.
		/// </summary>
		public static List<IIssueDefinition> ParseIssue(string type, string issueXml) {
			var xml = XElement.Parse(issueXml);
			return LoadIssue(type, xml);
		}

		/// <summary>
		/// Throws ArgumentException when Type is missing; a missing Parameters element is passed on
		/// as null and yields no issues.
		/// </summary>
		public static List<IIssueDefinition> LoadIssue(XElement resolution) {
			var typeElement = resolution.Element("Type");
			if (typeElement == null) {
				throw new ArgumentException("XElement resolution does not contain Type node.");
			}

			return LoadIssue(typeElement.Value, resolution.Element("Parameters"));
		}

		/// <summary>
		/// Builds zero, one or two definitions. A type string with no matching case falls through
		/// the switch and returns an empty list.
		/// </summary>
		public static List<IIssueDefinition> LoadIssue(string type, XElement resolution) {
			var issue = new List<IIssueDefinition>();

			// Descendants returns nested elements at every depth, not only direct children. A null
			// element leaves parameters null.
			var parameters = resolution?.Descendants().ToList();

			// Resolutions without parameters or marked as not relevant produce no issues.
			if (parameters == null || parameters.Any(x => x.Attribute("Name").Value == "Instructions" && x.Attribute("Value").Value == "NotRelevant")) {
				return issue;
			}

			switch (type) {
				case "NAMESPACE_REMOVED":
					issue.Add(SetParams(new NamespaceRemovedIssueDefinition(), parameters));
					break;
				case "TYPE_REMOVED":
					issue.Add(SetParams(new TypeRemovedIssueDefinition(), parameters));
					break;
				case "TYPE_NAME_CHANGED":
					issue.Add(SetParams(new TypeNameChangedIssueDefinition(), parameters));
					break;
				case "TYPE_MOVED": {
						var typeMoved = (TypeMovedIssueDefinition)SetParams(new TypeMovedIssueDefinition(), parameters);
						// Both names are split at the last '.' or '+'. With FullName A.B.Foo:
						// CurrentFullName A.B.Bar gives RENAMED, so only a rename issue with
						// CurrentName Bar is added; A.C.Foo gives MOVED; A.C.Bar gives BOTH.
						switch (CompareFullNames(typeMoved.CurrentFullName, typeMoved.FullName)) {
							case CompareEnum.RENAMED:
								issue.Add(SetParams(new TypeNameChangedIssueDefinition(), AddCurrentName(parameters, typeMoved.CurrentFullName)));
								break;
							case CompareEnum.BOTH:
								issue.Add(typeMoved);
								issue.Add(SetParams(new TypeNameChangedIssueDefinition(), AddCurrentName(parameters, typeMoved.CurrentFullName)));
								break;
							default:
								issue.Add(typeMoved);
								break;
						}
						break;
					}
				case "CLASS_SEALED":
					issue.Add(SetParams(new ClassSealedIssueDefinition(), parameters));
					break;
				case "MEMBER_ADDED":
					issue.Add(SetParams(new MemberAddedIssueDefinition(), parameters));
					break;
				case "MEMBER_REMOVED":
					issue.Add(SetParams(new MemberRemovedIssueDefinition(), parameters));
					break;
				case "MEMBER_MOVED": {
						var memberMoved = (MemberMovedIssueDefinition)SetParams(new MemberMovedIssueDefinition(), parameters);
						// The old name comes from the signature. For example, signature public
						// void N.C.Do(int a) with CurrentFullName N.D.Do has prefixes N.C and N.D
						// and equal names, so the result is MOVED and only the moved issue is
						// added.
						switch (CompareFullNameWithSignature(memberMoved.CurrentFullName, memberMoved.Signature)) {
							case CompareEnum.RENAMED:
								issue.Add(SetParams(new MemberNameChangedIssueDefinition(), AddCurrentName(parameters, memberMoved.CurrentFullName)));
								break;
							case CompareEnum.BOTH:
								issue.Add(memberMoved);
								issue.Add(SetParams(new MemberNameChangedIssueDefinition(), AddCurrentName(parameters, memberMoved.CurrentFullName)));
								break;
							default:
								issue.Add(memberMoved);
								break;
						}
						break;
					}
				case "MEMBER_NAME_CHANGED":
					issue.Add(SetParams(new MemberNameChangedIssueDefinition(), parameters));
					break;
				case "RETURN_TYPE_CHANGED":
					issue.Add(SetParams(new ReturnTypeChangedIssueDefinition(), parameters));
					break;
				case "PARAMETERS_REORDERED":
					issue.Add(SetParams(new ParametersReorderedIssueDefinition(), parameters));
					break;
				case "PARAMETERS_REMOVED":
					issue.Add(SetParams(new ParametersRemovedIssueDefinition(), parameters));
					break;
				case "METHOD_CONVERTED_TO_PROPERTY":
					issue.Add(SetParams(new MethodConvertedToPropertyIssueDefinition(), parameters));
					break;
				case "PROPERTY_CONVERTED_TO_METHOD":
					issue.Add(SetParams(new PropertyConvertedToMethodIssueDefinition(), parameters));
					break;
				case "FIELD_CONVERTED_TO_PROPERTY":
					issue.Add(SetParams(new FieldConvertedToPropertyIssueDefinition(), parameters));
					break;
				// NOTE: The misspelled issue type is handled as well.
				case "EMUMERATION_ELEMENT_REMOVED":
				case "ENUMERATION_ELEMENT_REMOVED":
					issue.Add(SetParams(new EnumerationElementRemovedIssueDefinition(), parameters));
					break;
				case "ENUMERATION_ELEMENT_NAME_CHANGED":
					issue.Add(SetParams(new EnumerationElementNameChangedIssueDefinition(), parameters));
					break;
				case "MEMBER_MADE_INSTANCE":
					issue.Add(SetParams(new MemberMadeInstanceIssueDefinition(), parameters));
					break;
				case "MEMBER_MADE_STATIC":
					issue.Add(SetParams(new MemberMadeStaticIssueDefinition(), parameters));
					break;
				case "PARAMETER_NAME_CHANGED":
					issue.Add(SetParams(new ParameterNameChangedIssueDefinition(), parameters));
					break;
				case "CLASS_MADE_STATIC":
					issue.Add(SetParams(new ClassMadeStaticIssueDefinition(), parameters));
					break;
				case "ENUMERATION_RESIGNED":
					issue.Add(SetParams(new EnumerationResignedIssueDefinition(), parameters));
					break;
				case "ACCESSOR_REMOVED":
					issue.Add(SetParams(new AccessorRemovedIssueDefinition(), parameters));
					break;
				case "CLASS_RESIGNED":
					issue.Add(SetParams(new ClassResignedIssueDefinition(), parameters));
					break;
				case "UNKNOWN":
					issue.Add(SetParams(new UnknownIssueDefinition(), parameters));
					break;
			}

			return issue;
		}
		#endregion

		#region Load Methods

		/// <summary>
		/// Assigns each parameter to a public property of the same name, or else to a public field;
		/// names with no match are skipped. Values go through Convert.ChangeType, so a bool target
		/// needs text that Boolean parsing accepts, such as True. Later parameters with the same
		/// name overwrite earlier ones.
		/// </summary>
		private static IIssueDefinition SetParams(IIssueDefinition issue, IEnumerable<XElement> parameters) {
			var type = issue.GetType();
			foreach (var parameter in parameters) {
				var name = parameter.Attribute("Name").Value;
				var value = parameter.Attribute("Value").Value;
				PropertyInfo propertyInfo = type.GetProperty(name);
				if (propertyInfo != null) {
					object convValue = Convert.ChangeType(value, propertyInfo.PropertyType);
					propertyInfo.SetValue(issue, convValue, null);
					continue;
				}
				FieldInfo fieldInfo = type.GetField(name);
				if (fieldInfo != null) {
					object convValue = Convert.ChangeType(value, fieldInfo.FieldType);
					fieldInfo.SetValue(issue, convValue);
				}
			}

			return issue;
		}

		/// <summary>
		/// Returns a new list, leaving the caller's sequence unchanged. Because the CurrentName
		/// node is added last, SetParams assigns it after any CurrentName already present, so it
		/// wins.
		/// </summary>
		private static IEnumerable<XElement> AddCurrentName(IEnumerable<XElement> parameters, string currentFullName) {
			string currentName;
			string currentNameSpace;
			ParseFullName(currentFullName, out currentName, out currentNameSpace);

			var currentNameNode = new XElement("parameter", new XAttribute("Name", "CurrentName"), new XAttribute("Value", currentName));

			var newParameters = parameters.ToList();
			newParameters.Add(currentNameNode);
			return newParameters;
		}

		private enum CompareEnum { MOVED, RENAMED, BOTH };

		private static CompareEnum CompareFullNameWithSignature(string currentFullName, string signature) {
			string currentName;
			string currentNameSpace;
			ParseFullName(currentFullName, out currentName, out currentNameSpace);

			string oldName;
			string oldNameSpace;
			ParseSignature(signature, out oldName, out oldNameSpace);

			return CompareFullNames(currentNameSpace, oldNameSpace, currentName, oldName);
		}
		private static CompareEnum CompareFullNames(string currentFullName, string oldFullName) {
			string currentName;
			string currentNameSpace;
			ParseFullName(currentFullName, out currentName, out currentNameSpace);

			string oldName;
			string oldNameSpace;
			ParseFullName(oldFullName, out oldName, out oldNameSpace);

			return CompareFullNames(currentNameSpace, oldNameSpace, currentName, oldName);
		}

		/// <summary>
		/// Equal prefixes give RENAMED even when the names match too, so A.Foo against A.Foo yields
		/// RENAMED. MOVED is returned only when the prefixes differ and the names are equal.
		/// </summary>
		private static CompareEnum CompareFullNames(string currentNameSpace, string oldNameSpace, string currentName, string oldName) {
			var differentNameSpaces = currentNameSpace != oldNameSpace;
			var differentNames = currentName != oldName;

			if (differentNameSpaces && differentNames) {
				return CompareEnum.BOTH;
			}

			if (!differentNameSpaces) {
				return CompareEnum.RENAMED;
			}

			// NOTE: Namespace != OldNamespace
			return CompareEnum.MOVED;
		}

		/// <summary>
		/// Splits at the last '.' or '+', so N.Outer+Inner gives the name Inner and the prefix
		/// N.Outer. A string without either separator is all name, with an empty prefix.
		/// </summary>
		private static void ParseFullName(string currentFullName, out string currentName, out string currentNameSpace) {
			var separators = new[] { '.', '+' };
			var currentDotIndex = currentFullName.LastIndexOfAny(separators);
			currentName = currentDotIndex < 0 ? currentFullName : currentFullName.Substring(currentDotIndex + 1);
			currentNameSpace = currentDotIndex < 0 ? string.Empty : currentFullName.Substring(0, currentDotIndex);
		}

		/// <summary>
		/// For public void N.C.Do(int a), the name is the text between the last space before '('
		/// and the '(' itself, giving N.C.Do. For public string N.C.Prop, it is the text after the
		/// last space. With no space, LastIndexOf returns -1 and the whole text is used.
		/// </summary>
		private static void ParseSignature(string signature, out string oldName, out string oldNameSpace) {
			signature = signature.Trim();
			string oldFullName;
			if (signature.EndsWith(")")) {
				var paramsBeginIndex = signature.IndexOf('(');
				// Searching only up to the '(' keeps spaces inside the parameter list from being
				// picked.
				var lastSpaceBeforeParamsBeginIndex = signature.Substring(0, paramsBeginIndex + 1).LastIndexOf(' ');
				oldFullName = signature.Substring(lastSpaceBeforeParamsBeginIndex + 1, paramsBeginIndex - lastSpaceBeforeParamsBeginIndex - 1);
			}
			else {
				var lastSpaceIndex = signature.LastIndexOf(' ');
				oldFullName = signature.Substring(lastSpaceIndex + 1);
			}
			ParseFullName(oldFullName, out oldName, out oldNameSpace);
		}
		#endregion
	}
}
