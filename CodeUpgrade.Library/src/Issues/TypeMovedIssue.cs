using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Kentico.CodeUpgrade.Issues
{
    /// <summary>
    /// Reports mentions of types that were moved to another namespace.
    /// </summary>
    public sealed class TypeMovedIssue : TypeChangedIssue<TypeMovedIssueDefinition>
    {
        #region Methods

        /// <summary>
        /// Resolves the mention: a simple name gets a using of the new namespace, a qualified name the new full name.
        /// </summary>
        /// <remarks>
        /// The qualified name is replaced once its parts are rewritten, so it keeps a new simple name of the type.
        /// </remarks>
        public override bool Resolve(ResolveParams resolveParams)
        {
            string newNamespace = SyntaxHelper.RemoveLastMember(Definition.CurrentFullName);
            var fullName = GetFullNameNode(resolveParams.OriginalNode);

            if (fullName == resolveParams.OriginalNode)
            {
                resolveParams.Rewriter.AddUsing(newNamespace);
                return true;
            }

            resolveParams.Rewriter.ResolveNode(fullName, parameters =>
            {
                if (parameters.Node is QualifiedNameSyntax qualifiedName)
                {
                    parameters.Node = SyntaxFactory.QualifiedName(SyntaxFactory.ParseName(newNamespace), qualifiedName.Right);
                }
                else
                {
                    var memberAccess = (MemberAccessExpressionSyntax)parameters.Node;
                    parameters.Node = memberAccess.WithExpression(SyntaxFactory.ParseExpression(newNamespace));
                }

                parameters.Node = parameters.Node.WithTriviaFrom(parameters.OriginalNode);
                parameters.Rewriter.CodeChanged();
            });

            return true;
        }


        /// <summary>
        /// Gets instructions for resolving the issue.
        /// </summary>
        public override Instructions GetInstructions()
        {
            return Definition.GetInstructions();
        }


        /// <summary>
        /// Full name of the type.
        /// </summary>
        protected override string GetFullName()
        {
            return Definition.FullName;
        }

        #endregion
    }
}
