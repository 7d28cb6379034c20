/*
 * Reports a member whose parameters were reordered. CurrentParameterOrder is shown as given, and
 * the message describes it as zero-based indexes; the type kind is lower-cased here.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class ParametersReorderedIssueDefinition : MemberChangedIssueDefinition {
		#region Required Parameters
		public string CurrentParameterOrder;

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return InstructionsConverter.ParseInstructions($"The parameter order of {DeclaringTypeKind.ToLowerInvariant()} {this.Kind.ToLowerInvariant()} [signature]{this.Signature}[/signature] [b]was changed[/b] to (by parameter order index starting with zero): {this.CurrentParameterOrder}.");
		}

		#endregion
	}
}
