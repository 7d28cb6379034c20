using Kentico.CodeUpgrade.Issues;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;

namespace Kentico.CodeUpgrade
{
    /// <summary>
    /// Represents the syntax rewriter that replaces issues with replacements.
    /// </summary>
    public interface ISyntaxRewriter
    {
        /// <summary>
        /// Processes the given syntax root of the document and returns the resulting node.
        /// </summary>
        /// <param name="solution">The solution, updated accordingly</param>
        /// <param name="document">The document, updated accordingly</param>
        /// <param name="root">The syntax root to process</param>
        SyntaxNode Process(ref Solution solution, ref Document document, SyntaxNode root);


        /// <summary>
        /// Adds the namespace into using if necessary.
        /// </summary>
        /// <param name="ns">The namespace.</param>
        void AddUsing(string ns);


        /// <summary>
        /// Indicates the code was changed to determine whether to save the file.
        /// </summary>
        void CodeChanged();


        /// <summary>
        /// Gets a value indicating whether the code has changed.
        /// </summary>
        bool CodeHasChanged { get; }


        /// <summary>
        /// Allow rewriter to update code?
        /// </summary>
        bool AllowCodeChanges { get; }


        /// <summary>
        /// Indicates the current file is called during the custom file discovery 
        /// </summary>
        bool IsCustomFile { get; set; }
        

        /// <summary>
        /// Gets or sets the regions to be processed. If set, only nodes within these regions are processed.
        /// </summary>
        IEnumerable<string> ProcessOnlyRegions { get; set; }


        /// <summary>
        /// Resolves the symbol a node refers to, such as a method or property, so the rewriter can
        /// tell whether it is an outdated API.
        /// </summary>
        ISymbol GetSymbol(ExpressionSyntax node);


        /// <summary>
        /// Creates the node of issue replacement.
        /// </summary>
        /// <param name="originalNode">The node of the issue instance to be replaced.</param>
        /// <param name="action">Provides optional processing of replaced nodes.</param>
        void ResolveNode(SyntaxNode originalNode, Action<ResolveParams> action);
    }
}
