using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

using Kentico.CodeUpgrade.Issues;

namespace Kentico.CodeUpgrade
{
    public sealed class SolutionUpgradeSyntaxRewriter : CSharpSyntaxRewriter, ISyntaxRewriter
    {
        /// <summary>
        /// Symbols are always looked up on original nodes or their children, which belong to this
        /// model's tree; rewritten nodes are not part of it.
        /// </summary>
        private readonly SemanticModel mModel;

        private readonly IssueFinder mIssueFinder;

        private readonly ISolutionUpgradeListener mUpgradeListener;

        private readonly SolutionUpgradeMode mMode;

        /// <summary>
        /// Offsets collected from _from comments. The list is re-sorted after each addition, and
        /// GetCurrentOffset scans it backwards by ExpressionStartIndex.
        /// </summary>
        private readonly List<CodeOffset> mOffsets = new List<CodeOffset>();

        /// <summary>
        /// Set by a _source comment. When non-empty, logged instances report this path and take
        /// their line text from this file.
        /// </summary>
        private string mSourceFile;

        private List<string> mSourceLines;

        /// <summary>
        /// Open #region names; the top entry, the innermost region, labels logged instances.
        /// </summary>
        private readonly Stack<string> mRegions = new Stack<string>();

        /// <summary>
        /// When false, ResolveMatchingIssues leaves nodes unchanged and logs nothing. Actions
        /// queued through ResolveNode still run in Visit.
        /// </summary>
        private bool process = true;

        /// <summary>
        /// Read on first use and then cached. A missing file caches an empty list, and a later
        /// _source comment that changes mSourceFile does not reload it.
        /// </summary>
        public List<string> SourceLines
        {
            get
            {
                if (mSourceLines == null)
                {
                    var result = new List<string>();

                    if (File.Exists(mSourceFile))
                    {
                        using (var reader = new StreamReader(mSourceFile))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                result.Add(line);
                            }
                        }
                    }

                    mSourceLines = result;
                }

                return mSourceLines;
            }
        }

        public bool CodeHasChanged
        {
            get;
            private set;
        }

        /// <summary>
        /// Only ResolveIssues mode allows changes; Resolve uses this flag to choose between
        /// Resolved and CanBeResolved.
        /// </summary>
        public bool AllowCodeChanges
        {
            get
            {
                return mMode == SolutionUpgradeMode.ResolveIssues;
            }
        }

        public bool IsCustomFile
        {
            get;
            set;
        }

        /// <summary>
        /// When non-null, only nodes inside a region whose name matches one of these patterns are
        /// processed. When null, every node is processed.
        /// </summary>
        public IEnumerable<string> ProcessOnlyRegions
        {
            get;
            set;
        }

        /// <summary>
        /// Actions queued by ResolveNode, keyed by original node. Visit runs them after that node's
        /// own Visit override. Actions queued for a node that has already been visited are not run
        /// in this walk.
        /// </summary>
        private readonly Dictionary<SyntaxNode, List<Action<ResolveParams>>> mNodesToResolve = new Dictionary<SyntaxNode, List<Action<ResolveParams>>>();

        /// <summary>
        /// Null until AddUsing is first called; being a set, a namespace requested many times gets
        /// one directive.
        /// </summary>
        private HashSet<string> mAddUsings;

        /// <summary>
        /// Visiting structured trivia is what lets the #region and #endregion overrides below be
        /// reached.
        /// </summary>
        public SolutionUpgradeSyntaxRewriter(SemanticModel model, IssueFinder issueFinder, ISolutionUpgradeListener upgradeListener, SolutionUpgradeMode mode)
            : base(visitIntoStructuredTrivia: true)
        {
            mModel = model;
            mIssueFinder = issueFinder;
            mUpgradeListener = upgradeListener;
            mMode = mode;
        }

        /// <summary>
        /// With ProcessOnlyRegions set, processing starts off and turns on only inside a matching
        /// #region. Extra usings are added after the walk, so every AddUsing call made while
        /// visiting is included.
        /// </summary>
        public SyntaxNode Process(ref Solution solution, ref Document document, SyntaxNode root)
        {
            if (ProcessOnlyRegions != null)
            {
                process = false;
            }

            root = Visit(root);
            root = AddExtraUsings(ref solution, ref document, root);

            return root;
        }

        private SyntaxNode AddExtraUsings(ref Solution solution, ref Document document, SyntaxNode root)
        {
            if (mAddUsings != null)
            {
                var tree = root.SyntaxTree;
                // Without a tree, the root is put into the solution as the document's root and
                // read back, which also updates the solution and document passed by ref.
                if (tree == null)
                {
                    solution = solution.WithDocumentSyntaxRoot(document.Id, root);
                    document = solution.GetDocument(document.Id);
                    root = document.GetSyntaxRootAsync().Result;
                }

                var compilationUnit = root.SyntaxTree.GetCompilationUnitRoot();
                var markup = document.FilePath.EndsWith(".markup.cs", StringComparison.InvariantCultureIgnoreCase);
                // Existing directives of any form count by their name text. For example, a request
                // for CMS.Helpers is skipped when the file already has using CMS.Helpers.
                var existingUsings = new HashSet<string>(compilationUnit.Usings.Select(space => space.Name.ToString()));

                foreach (var ns in mAddUsings)
                {
                    if (!existingUsings.Contains(ns))
                    {
                        var usingDirective = SyntaxFactory.UsingDirective(SyntaxFactory.ParseName(ns, 0, true));
                        var usingKeyword = usingDirective.UsingKeyword;

                        var trivia = new List<SyntaxTrivia>();

                        if (markup)
                        {
                            var comment = SyntaxFactory.Comment(string.Format("/*_import:{0}*/", ns));
                            trivia.Add(comment);
                        }

                        // SyntaxFactory nodes carry no whitespace, so the keyword gets a trailing
                        // space and the directive ends with the optional comment and then a
                        // newline.
                        trivia.Add(SyntaxFactory.EndOfLine(Environment.NewLine));
                        usingDirective = usingDirective
                            .WithUsingKeyword(usingKeyword.WithTrailingTrivia(SyntaxFactory.Space))
                            .WithTrailingTrivia(trivia.ToArray());

                        // New directives go after the existing ones. Only directives actually
                        // added mark the code as changed.
                        compilationUnit = compilationUnit.AddUsings(usingDirective);
                        CodeChanged();
                    }
                }

                root = compilationUnit;
            }

            return root;
        }

        public void AddUsing(string ns)
        {
            if (mAddUsings == null)
            {
                mAddUsings = new HashSet<string>();
            }

            mAddUsings.Add(ns);
        }

        public void CodeChanged()
        {
            CodeHasChanged = true;
        }

        private void ProcessTrivias(SyntaxTriviaList trivia)
        {
            foreach (var comment in trivia)
            {
                if (comment.IsKind(SyntaxKind.MultiLineCommentTrivia))
                {
                    ProcessComment(comment);
                }
            }
        }

        private void ProcessComment(SyntaxTrivia trivia)
        {
            var text = trivia.ToString();

            if (text.StartsWith("/*_"))
            {
                text = text.Substring(2, text.Length - 4);

                if (text.StartsWith("_source="))
                {
                    mSourceFile = text.Substring(8);
                    return;
                }

                // Other markers are colon-separated. parts[0] is the action, and parts[2] and
                // parts[3] are a one-based line and character, converted to zero-based. Markers
                // with fewer than four parts are ignored, and a non-numeric field makes
                // Convert.ToInt32 throw.
                var parts = text.Split(':');
                var action = parts[0];

                if (parts.Length >= 4)
                {
                    var originalLine = Convert.ToInt32(parts[2]);
                    var originalChar = Convert.ToInt32(parts[3]);
                    originalLine--;
                    originalChar--;

                    var linePosition = trivia.SyntaxTree.GetLineSpan(trivia.Span).StartLinePosition;
                    if (action == "_from")
                    {
                        var unmarkedLength = text.Length + 4;
                        var newOffset = new CodeOffset(trivia.Span.End)
                        {
                            OffsetOnLine = linePosition.Line,
                            LineOffset = originalLine - linePosition.Line,
                            CharOffset = originalChar - (linePosition.Character + unmarkedLength)
                        };

                        // Nested nodes that start at the same token share its leading trivia, so
                        // Visit reads the same marker once per such node; an equal offset is added
                        // only once.
                        if (!mOffsets.Contains(newOffset))
                        {
                            mOffsets.Add(newOffset);
                            mOffsets.Sort();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the bound symbol when there is one. Otherwise only a method group whose candidates
        /// all have the same GetSignature text yields a symbol, namely the first candidate. Any
        /// other failure, or an empty candidate list, returns null.
        /// </summary>
        public ISymbol GetSymbol(ExpressionSyntax node)
        {
            var info = mModel.GetSymbolInfo(node);

            if (info.Symbol != null)
            {
                return info.Symbol;
            }

            if (info.CandidateReason != CandidateReason.MemberGroup)
            {
                return null;
            }

            // Handle MemberGroup
            ISymbol chosenSymbol = null;
            string chosenSignature = null;

            foreach (var symbol in info.CandidateSymbols)
            {
                if (chosenSymbol == null)
                {
                    chosenSymbol = symbol;
                    chosenSignature = chosenSymbol.GetSignature();
                }
                else if (symbol.GetSignature() != chosenSignature)
                {
                    return null;
                }
            }

            return chosenSymbol;
        }

        /// <summary>
        /// Every matching issue receives the same ResolveParams, which starts with the rewritten
        /// node. The final node takes the original node's trivia, so comments and whitespace
        /// survive replacements. When processing is off, the node is returned as it is.
        /// </summary>
        private SyntaxNode ResolveMatchingIssues(SyntaxNode node, SyntaxNode originalNode, ISymbol symbol)
        {
            if (!process)
            {
                return node;
            }

            var matchingIssues = mIssueFinder.GetMatchingIssues(originalNode, symbol);
            var resolveParams = new ResolveParams(this, originalNode, node);

            foreach (var issue in matchingIssues)
            {
                Resolve(issue, resolveParams);
            }

            return resolveParams.Node.WithTriviaFrom(originalNode);
        }

        /// <summary>
        /// Queued actions run in the order they were added, all on the same ResolveParams.
        /// </summary>
        private void ResolveNodeActions(ResolveParams resolveParams)
        {
            if (mNodesToResolve.TryGetValue(resolveParams.OriginalNode, out var nodeActions))
            {
                foreach (var action in nodeActions)
                {
                    action(resolveParams);
                }
            }
        }

        /// <summary>
        /// The key must be the original node, because ResolveNodeActions looks actions up by
        /// ResolveParams.OriginalNode.
        /// </summary>
        public void ResolveNode(SyntaxNode originalNode, Action<ResolveParams> action)
        {
            if (!mNodesToResolve.TryGetValue(originalNode, out var nodeActions))
            {
                nodeActions = new List<Action<ResolveParams>>();
                mNodesToResolve.Add(originalNode, nodeActions);
            }

            nodeActions.Add(action);
        }

        private void Resolve(Issue issue, ResolveParams resolveParams)
        {
            // Detected also stands for a resolver that ran but returned false.
            var status = IssueInstanceStatus.Detected;

            // In DetectIssues mode resolvers never run; in any other mode they run, but the status
            // reads Resolved only when code changes are allowed.
            if (mMode != SolutionUpgradeMode.DetectIssues)
            {
                if (issue.Resolve(resolveParams))
                {
                    status = AllowCodeChanges ? IssueInstanceStatus.Resolved : IssueInstanceStatus.CanBeResolved;
                }
            }

            var instance = new IssueInstance(issue, status, resolveParams.OriginalNode);

            if (mRegions.Count > 0)
            {
                instance.RegionName = mRegions.Peek();
            }

            instance.IsCustomFile = IsCustomFile;

            if (mOffsets.Count > 0)
            {
                var offset = GetCurrentOffset(resolveParams.OriginalNode);
                if (offset != null)
                {
                    if (offset.OffsetOnLine == instance.LineIndex)
                    {
                        instance.CharacterIndex += offset.CharOffset;
                    }

                    instance.LineIndex += offset.LineOffset;
                }
            }

            if (!string.IsNullOrEmpty(mSourceFile))
            {
                instance.FilePath = mSourceFile;

                // The lookup uses the shifted index, so the line text comes from the source file.
                // An index past its end leaves Line unset.
                if (this.SourceLines.Count > instance.LineIndex)
                {
                    instance.Line = this.SourceLines[instance.LineIndex];
                }
            }

            mUpgradeListener?.Log(instance);
        }

        /// <summary>
        /// Returns the last entry whose ExpressionStartIndex is at or before the node's start, or
        /// null if the node comes before all of them. For example, with offsets at 100 and 250, a
        /// node at 180 gets the one at 100. Callers ensure the list is not empty.
        /// </summary>
        private CodeOffset GetCurrentOffset(SyntaxNode node)
        {
            var position = node.Span.Start;
            int i = mOffsets.Count - 1;

            while (position < mOffsets[i].ExpressionStartIndex)
            {
                if (--i < 0)
                {
                    return null;
                }
            }

            return mOffsets[i];
        }

        #region "Visit methods"

        /// <summary>
        /// Leading-trivia markers are read before the children are visited, so the source path and
        /// offsets apply to issues inside the node. base.Visit dispatches to the Visit overrides
        /// below, so queued actions run after this node's issues have been resolved.
        /// </summary>
        public override SyntaxNode Visit(SyntaxNode originalNode)
        {
            if (originalNode != null)
            {
                if (originalNode.HasLeadingTrivia)
                {
                    ProcessTrivias(originalNode.GetLeadingTrivia());
                }

                var node = base.Visit(originalNode);

                var resolveParams = new ResolveParams(this, originalNode, node);
                ResolveNodeActions(resolveParams);
                node = resolveParams.Node;

                if (originalNode.HasTrailingTrivia)
                {
                    ProcessTrivias(originalNode.GetTrailingTrivia());
                }

                return node;
            }

            return base.Visit(null);
        }

        /// <summary>
        /// Each override rewrites the children first, then looks up the symbol on the original
        /// node.
        /// </summary>
        public override SyntaxNode VisitMemberAccessExpression(MemberAccessExpressionSyntax originalNode)
        {
            var node = base.VisitMemberAccessExpression(originalNode);
            var symbol = GetSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitElementAccessExpression(ElementAccessExpressionSyntax originalNode)
        {
            var node = base.VisitElementAccessExpression(originalNode);
            var symbol = GetSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitInvocationExpression(InvocationExpressionSyntax originalNode)
        {
            var node = base.VisitInvocationExpression(originalNode);
            var symbol = GetSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }
        public override SyntaxNode VisitIdentifierName(IdentifierNameSyntax originalNode)
        {
            var node = base.VisitIdentifierName(originalNode);
            var symbol = GetSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitGenericName(GenericNameSyntax originalNode)
        {
            var node = base.VisitGenericName(originalNode);
            var symbol = GetSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        /// <summary>
        /// Declarations use GetDeclaredSymbol, which gives the member being declared rather than a
        /// referenced one.
        /// </summary>
        public override SyntaxNode VisitMethodDeclaration(MethodDeclarationSyntax originalNode)
        {
            var node = base.VisitMethodDeclaration(originalNode);
            var symbol = mModel.GetDeclaredSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        /// <summary>
        /// A named argument's colon has no symbol of its own, so its name is resolved instead.
        /// </summary>
        public override SyntaxNode VisitNameColon(NameColonSyntax originalNode)
        {
            var node = base.VisitNameColon(originalNode);
            var symbol = GetSymbol(originalNode.Name);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitPropertyDeclaration(PropertyDeclarationSyntax originalNode)
        {
            var node = base.VisitPropertyDeclaration(originalNode);
            var symbol = mModel.GetDeclaredSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitEventFieldDeclaration(EventFieldDeclarationSyntax originalNode)
        {
            var node = base.VisitEventFieldDeclaration(originalNode);

            // One event declaration can declare several events. Each symbol is resolved against
            // the same original node, and each pass builds on the node returned by the previous
            // one.
            foreach (var declarator in originalNode.Declaration.Variables)
            {
                var symbol = mModel.GetDeclaredSymbol(declarator);
                node = ResolveMatchingIssues(node, originalNode, symbol);
            }

            return node;
        }

        public override SyntaxNode VisitIndexerDeclaration(IndexerDeclarationSyntax originalNode)
        {
            var node = base.VisitIndexerDeclaration(originalNode);
            var symbol = mModel.GetDeclaredSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitUsingDirective(UsingDirectiveSyntax originalNode)
        {
            var node = base.VisitUsingDirective(originalNode);
            var symbol = GetSymbol(originalNode.Name);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitConstructorInitializer(ConstructorInitializerSyntax originalNode)
        {
            var node = base.VisitConstructorInitializer(originalNode);
            // Taken straight from GetSymbolInfo, so the method-group fallback in GetSymbol does
            // not apply here.
            var symbol = mModel.GetSymbolInfo(originalNode).Symbol;
            return ResolveMatchingIssues(node, originalNode, symbol);
        }

        public override SyntaxNode VisitObjectCreationExpression(ObjectCreationExpressionSyntax originalNode)
        {
            var node = base.VisitObjectCreationExpression(originalNode);
            var symbol = GetSymbol(originalNode);
            return ResolveMatchingIssues(node, originalNode, symbol);
        }
        #endregion

        #region "Region handling"
        public override SyntaxNode VisitRegionDirectiveTrivia(RegionDirectiveTriviaSyntax originalNode)
        {
            // Drops the seven characters of #region, then surrounding spaces and quotes. For
            // example, #region "Public methods" gives Public methods.
            var regionName = SyntaxHelper.GetText(originalNode, false).Trim().Substring(7).Trim(' ', '"', '\'');

            OpenRegion(regionName);

            return base.VisitRegionDirectiveTrivia(originalNode);
        }

        public override SyntaxNode VisitEndRegionDirectiveTrivia(EndRegionDirectiveTriviaSyntax originalNode)
        {
            CloseRegion();

            return base.VisitEndRegionDirectiveTrivia(originalNode);
        }

        private void OpenRegion(string regionName)
        {
            mRegions.Push(regionName);

            UpdateProcessFlag();
        }

        /// <summary>
        /// An #endregion with no open region is ignored.
        /// </summary>
        private void CloseRegion()
        {
            if (mRegions.Count > 0)
            {
                mRegions.Pop();

                UpdateProcessFlag();
            }
        }

        /// <summary>
        /// Processing is on when any open region matches, not only the innermost, so regions nested
        /// in a matching region are processed too.
        /// </summary>
        private void UpdateProcessFlag()
        {
            if (ProcessOnlyRegions != null)
            {
                process = mRegions.Any(IsProcessedRegion);
            }
        }

        /// <summary>
        /// Each entry is used as a regular expression between word boundaries. For example, Public
        /// matches Public methods but not Publicity, and regex characters in an entry keep their
        /// regex meaning.
        /// </summary>
        bool IsProcessedRegion(string name) => ProcessOnlyRegions.Any(region => Regex.IsMatch(name, @"\b" + region + @"\b"));
        #endregion
    }
}
