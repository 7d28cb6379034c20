/*
 * Reports a renamed enumeration element. The inherited EnumerationFullName and Name, plus
 * CurrentName, are set by IssueLoader from XML parameters and wrapped in signature and name
 * markup.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class EnumerationElementNameChangedIssueDefinition : EnumerationElementChangedIssueDefinition {
		#region Required Parameters
		public string CurrentName;

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Enumeration [signature]{EnumerationFullName}[/signature] element [name]{this.Name}[/name] [b]was renamed[/b] to [name]{this.CurrentName}[/name].");
		}

		#endregion
	}
}
