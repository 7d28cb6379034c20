/*
 * Reports a removed class whose static members went to other classes. Only FullName is read, and
 * the fixed message points the reader to the related member issues.
 */
namespace Kentico.CodeUpgrade.Issues {
	public class ClassResignedIssueDefinition : IIssueDefinition {
		#region Required Parameters
		public string FullName;

		#endregion

		#region IIssueDefinition Members

		public Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"Class [signature]{this.FullName}[/signature] [b]was removed[/b], but some of its static members were moved to other classes. Please pay attention to related member issues for more information.");
		}

		#endregion
	}
}
