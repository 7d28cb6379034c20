/*
 * Reports parameters removed from a member. ParameterIndexes is shown as given, and the message
 * states that the indexes count from zero in declaration order.
 */
namespace Kentico.CodeUpgrade.Issues {
	public sealed class ParametersRemovedIssueDefinition : MemberChangedIssueDefinition {
		#region Required Parameters
		public string ParameterIndexes;

		#endregion

		#region IIssueDefinition Members

		public override Instructions GetInstructions() {
			return
				InstructionsConverter.ParseInstructions($"{DeclaringTypeKind.UpperCaseFirst()} {this.Kind.ToLowerInvariant()} [signature]{this.Signature}[/signature] [b]had the following parameters removed[/b] (by parameter order index starting with zero): {this.ParameterIndexes}");
		}

		#endregion
	}
}
