/*
 * Shared base for member-level issues, holding the member kind, declaring type kind and signature
 * that subclasses put into their messages.
 */
namespace Kentico.CodeUpgrade.Issues {
	public abstract class MemberChangedIssueDefinition : IIssueDefinition {
		#region Required parameters

		public string Kind;
		public string DeclaringTypeKind;
		public string Signature;

		#endregion

		#region IIssueDefinition Members

		public abstract Instructions GetInstructions();
		#endregion
	}
}
