/*
 * Shared base for enumeration element changes, holding the enumeration's full name and the
 * element's original name.
 */
namespace Kentico.CodeUpgrade.Issues {
	public abstract class EnumerationElementChangedIssueDefinition : IIssueDefinition {
		#region Required Parameters

		public string EnumerationFullName;
		public string Name;

		#endregion

		#region IIssueDefinition Members

		public abstract Instructions GetInstructions();

		#endregion
	}
}
