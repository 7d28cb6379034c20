using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Utility class for manipulating SyntaxNode objects
    /// </summary>
    public static class SyntaxHelper
    {
        /// <summary>
        /// Converts a string like System.Text.Encoding to a MemberAccessExpressionSyntax node
        /// </summary>
        /// <param name="fullName">Member access expression</param>
        /// <returns>A new <see cref="MemberAccessExpressionSyntax"/>.</returns>
        public static MemberAccessExpressionSyntax BuildMemberAccess(string fullName)
        {
            // '+' is split like '.', so nested type names such as "A+B" become A.B.
            var parts = fullName.Split(new char[] { '.', '+' });

            // At least two parts are required; a name without '.' or '+' makes parts[1] throw.
            var node = SyntaxFactory.MemberAccessExpression(SyntaxKind.SimpleMemberAccessExpression,
                  SyntaxFactory.IdentifierName(parts[0]),
                  SyntaxFactory.IdentifierName(parts[1]));

            for (int i = 2; i < parts.Length; i++)
            {
                node = SyntaxFactory.MemberAccessExpression(SyntaxKind.SimpleMemberAccessExpression, node, SyntaxFactory.IdentifierName(parts[i]));
            }

            return node;
        }

        /// <summary>
        /// Replaces the identifier that names the node: the name of a member access, a simple name, the name of a named
        /// argument, or the name of a method, property or single event declaration.
        /// </summary>
        /// <param name="node">Node to rename</param>
        /// <param name="newName">New identifier</param>
        /// <returns>The renamed node, or null when the node has no such name</returns>
        public static SyntaxNode Rename(SyntaxNode node, string newName)
        {
            SyntaxToken identifier;

            switch (node)
            {
                case MemberAccessExpressionSyntax memberAccess:
                    identifier = memberAccess.Name.Identifier;
                    break;
                case SimpleNameSyntax name:
                    identifier = name.Identifier;
                    break;
                case NameColonSyntax nameColon:
                    identifier = nameColon.Name.Identifier;
                    break;
                case MethodDeclarationSyntax method:
                    identifier = method.Identifier;
                    break;
                case PropertyDeclarationSyntax property:
                    identifier = property.Identifier;
                    break;
                case EventFieldDeclarationSyntax eventField when eventField.Declaration.Variables.Count == 1:
                    identifier = eventField.Declaration.Variables[0].Identifier;
                    break;
                default:
                    return null;
            }

            return node.ReplaceToken(identifier, SyntaxFactory.Identifier(newName).WithTriviaFrom(identifier));
        }

        /// <summary>
        /// Removes last member from a member access to determine member's parent
        /// </summary>
        /// <param name="expr">Expression to remove last member from</param>
        /// <returns>Expression's parent</returns>
        public static string RemoveLastMember(string expr)
        {
            var index = expr.LastIndexOf('.');
            // A dot at index 0 or no dot gives an empty string, e.g. "Encoding" -> "".
            if (index > 0)
            {
                return expr.Remove(index);
            }

            return "";
        }

        /// <summary>
        /// Gets text representation of <see cref="SyntaxNode"/> and removes trivia if required
        /// </summary>
        /// <param name="node">Node to be converted</param>
        /// <param name="removeTrivia">Set to true to remove trivia from <see paramref="node"/></param>
        /// <returns>Source code as Text for given node</returns>
        public static string GetText(SyntaxNode node, bool removeTrivia = true)
        {
            if (removeTrivia)
            {
                // visit trivia and return none
                node = new TriviaRemover().Visit(node);
            }

            return node.GetText().ToString();
        }
    }

    /// <summary>
    /// Rewriter that will remove trivia
    /// </summary>
    public class TriviaRemover : CSharpSyntaxRewriter
    {
        /// <summary>
        /// Visit trivia (space, comments, newlines)
        /// </summary>
        /// <param name="trivia">Trivia</param>
        /// <returns>Default trivia</returns>
        public override SyntaxTrivia VisitTrivia(SyntaxTrivia trivia)
        {
            // Returning default trivia for every piece erases whitespace, newlines and comments.
            return default(SyntaxTrivia);
        }
    }
}
