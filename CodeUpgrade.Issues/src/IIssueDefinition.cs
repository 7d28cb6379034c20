namespace Kentico.CodeUpgrade.Issues {
	/// <summary>
	/// A change in the API, loaded from the resolutions, that can describe itself to the user.
	/// </summary>
	public interface IIssueDefinition {
		Instructions GetInstructions();
	}
}
