/*
 * Reports a removed enumeration whose elements went to other enumerations. Only FullName is read,
 * and the fixed message refers the reader to the related element issues.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class EnumerationResignedIssueDefinition : IIssueDefinition {
		#region Required Parameters
		public string FullName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Enumeration [signature]{this.FullName}[/signature] [b]was removed[/b], but some of its elements were moved to other enumerations. Please pay attention to related enumeration element issues.");
		}

		#endregion
	}
}
