using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Configuration;

namespace Kentico.CodeUpgrade.Helpers
{
    /// <summary>
    /// Contains methods to work with aspx markup (aspx, ascx, master files).
    /// </summary>
    public static class MarkupHelper
    {
        private const RegexOptions REGEX_OPTIONS = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant;


        /// <summary>
        /// Aggregates all code within the markup file in new code-behind class.
        /// </summary>
        /// <param name="path">The path to the markup file (aspx, ascx, or master)</param>
        /// <param name="projectRoot">The project root directory</param>
        /// <param name="defaultNamespace">The default namespace of the project which contains the markup file</param>
        public static string GetMarkupClass(string path, string projectRoot, string defaultNamespace)
        {
            string markup = File.ReadAllText(path);
            var sb = new StringBuilder();

            var codeBlocks = new List<CodeBlock>
            {
                new CodeBlock("<%--", "--%>") { Comment = true, Inline = true },
                new CodeBlock(@"<%", "%>") { Inline = true },
                new CodeBlock(@"<script\s+runat=""?server""?\s*>", "</script>"),
            };

            // Extract code blocks into methods
            if (!ExtractCode(markup, sb, codeBlocks))
            {
                // Returns null when the markup has no code at all, so callers skip files with
                // nothing to analyse.
                return null;
            }

            var fullClass = new StringBuilder();
            // The source path comment ties the generated class back to its markup file.
            fullClass.AppendFormat("/*_source={0}*/\r\n", path);
            AddDefaultUsings(projectRoot, fullClass);

            ExtractUsings(markup, fullClass);

            // Add class code
            string code = path + ".cs";
            if (File.Exists(code))
            {
                // Use code behind class
                string file = File.ReadAllText(code);
                // Matches through the opening brace of the partial class; everything after it in
                // the code-behind is dropped and replaced by the extracted code.
                var endOfClass = Regex.Match(file, @"partial\s+class[^{]*{", REGEX_OPTIONS);
                if (endOfClass.Success)
                {
                    var startOfNamespace = Regex.Match(file, @"namespace [\w.]+\s*{", REGEX_OPTIONS);

                    fullClass.Append(file.Substring(0, endOfClass.Index + endOfClass.Length));
                    fullClass.AppendLine();

                    // Embed code
                    fullClass.Append(sb);

                    // Add closing bracket for class and namespace
                    if (startOfNamespace.Success && startOfNamespace.Index < endOfClass.Index)
                    {
                        fullClass.Append("  }\r\n}\r\n");
                    }
                    else
                    {
                        fullClass.Append("}\r\n");
                    }
                }
            }
            else
            {
                string extension = Path.GetExtension(path) ?? "";

                string baseClass;
                string directive;

                switch (extension.ToLower())
                {
                    case ".ascx":
                        baseClass = "System.Web.UI.UserControl";
                        directive = "Control";
                        break;
                    case ".aspx":
                        baseClass = "System.Web.UI.Page";
                        directive = "Page";
                        break;
                    case ".master":
                        baseClass = "System.Web.UI.MasterPage";
                        directive = "Master";
                        break;
                    default:
                        throw new NotSupportedException("Unknown base class for extension: " + extension);
                }

                // Remove extension
                path = path.Substring(0, path.Length - extension.Length);

                // Example: root "C:\Web", path "C:\Web\My Pages\Home" gives "My_Pages.Home", so
                // the class is "Home" and the namespace gets ".My_Pages".
                string fullName = path.Substring(projectRoot.Length).Replace(" ", "_").Replace("\\", ".").Replace("/", ".").Trim('.');
                int dotIndex = fullName.LastIndexOf(".", StringComparison.Ordinal);

                string className = fullName;
                string @namespace = defaultNamespace;
                if (dotIndex >= 0)
                {
                    className = fullName.Substring(dotIndex + 1);
                    if (!string.IsNullOrEmpty(@namespace))
                    {
                        @namespace += ".";
                    }

                    @namespace += fullName.Substring(0, dotIndex);
                }

                // Get inherited class name
                string control = GetDirectives(markup, directive).FirstOrDefault();
                // An Inherits attribute on the Page, Control or Master directive overrides the
                // default base class.
                if (control != null)
                {
                    string inherits = GetPropertyValue(control, "Inherits");
                    if (!string.IsNullOrEmpty(inherits))
                    {
                        baseClass = inherits;
                    }
                }

                fullClass.AppendLine("using System;");
                fullClass.AppendLine();

                if (!string.IsNullOrEmpty(@namespace))
                {
                    // Dots become underscores, so the namespace is written as a single identifier.
                    fullClass.AppendFormat("namespace {0}", @namespace.Replace(".", "_"));
                    fullClass.AppendLine();
                    fullClass.AppendLine("{");
                }

                fullClass.AppendFormat("    public class {0} : {1}", className, baseClass);
                fullClass.AppendLine();
                fullClass.AppendLine("    {");

                // Embed code
                fullClass.Append(sb);

                fullClass.AppendLine("    }");

                if (!string.IsNullOrEmpty(@namespace))
                {
                    fullClass.AppendLine("}");
                }
            }

            return fullClass.ToString();
        }


        private static void AddDefaultUsings(string projectRoot, StringBuilder sb)
        {
            var web = ProjectHelper.GetWebConfig(projectRoot);
            // Namespaces listed in the pages section of web.config are imported in every page, so
            // they become usings of the generated class.
            if (web.GetSection("system.web/pages") is PagesSection pages)
            {
                foreach (NamespaceInfo ns in pages.Namespaces)
                {
                    AddUsing(sb, ns.Namespace);
                }
            }
        }


        private static void ExtractUsings(string markup, StringBuilder sb)
        {
            var ns = GetDirectives(markup, "Import");

            foreach (string directive in ns)
            {
                string namespaceName = GetPropertyValue(directive, "Namespace");
                AddUsing(sb, namespaceName);
            }
        }


        private static void AddUsing(StringBuilder sb, string ns)
        {
            if (!string.IsNullOrEmpty(ns))
            {
                sb.AppendFormat("using {0};\r\n", ns);
            }
        }


        private static bool ExtractCode(string markup, StringBuilder sb, List<CodeBlock> codeBlocks)
        {
            bool hasCode = false;
            bool hasStatements = false;
            int index = 0;
            int lastLineIndex = 0, lastCharIndex = 0;
            int lastClientLineIndex = 0, lastClientCharIndex = 0;
            int outputBlockIndex = 0;

            var clientCode = new StringBuilder();
            // Matches the start of every line once up front so GetLocation can map an index to
            // line and column without rescanning.
            var allLines = Regex.Matches(markup, "^", RegexOptions.Multiline);
            while (true)
            {
                CodeBlock blockType;
                int codeStartIndex = GetNextCodeBlock(markup, index, codeBlocks, out blockType);
                if (codeStartIndex < 0)
                {
                    break;
                }

                int codeEndIndex = IndexOfRegEx(markup, blockType.EndExpression, codeStartIndex);
                if (codeEndIndex >= 0)
                {
                    // Get the char in the markup after the code delimiter
                    int charOffset = 0;
                    while (char.IsWhiteSpace(markup[codeStartIndex + charOffset])) charOffset++;
                    char charAfter = markup[codeStartIndex + charOffset];

                    // Get output code block
                    string expression = markup.Substring(codeStartIndex, codeEndIndex - codeStartIndex);
                    // Search resumes at the end delimiter.
                    index = codeEndIndex;

                    if (blockType.Comment)
                    {
                        var comment = expression.Trim();
                        if (comment.StartsWith("#region") || comment.StartsWith("#endregion"))
                        {
                            sb.AppendLine(comment);
                            clientCode.AppendLine(comment);
                        }
                        // Markup comments are never emitted as code except for region markers,
                        // which keep region-based processing working on the extracted class and
                        // on the statements of its __Embed method.
                        continue;
                    }

                    // Check if it's inline code <%# %>, <%= %> or <%: %>
                    string inlineType = "";
                    if (blockType.Inline)
                    {
                        switch (charAfter)
                        {
                            case '#':
                                inlineType = "DataBound";
                                break;
                            case '=':
                                inlineType = "Display";
                                break;
                            case ':':
                                inlineType = "Encode";
                                break;
                            // "<%@" directives are not code; imports are read separately by
                            // ExtractUsings.
                            case '@':
                                // Skip directives
                                continue;
                            default:
                                // Server-side <% %> code block
                                GetLocation(allLines, codeStartIndex, ref lastLineIndex, out lastCharIndex);
                                // The end location uses a separate line counter because it lies
                                // after the start; reusing the start counter would still work but
                                // would rescan from the start's line.
                                GetLocation(allLines, codeStartIndex + expression.Length, ref lastClientLineIndex, out lastClientCharIndex);
                                expression = AddLocation(expression, codeStartIndex, lastLineIndex, lastCharIndex, codeStartIndex + expression.Length, lastClientLineIndex, lastClientCharIndex);
                                // Plain "<% %>" statements are collected and emitted together
                                // inside one __Embed method after the loop, since they are
                                // statements and cannot stand at class level.
                                clientCode.AppendLine(expression);
                                hasStatements = true;
                                continue;
                        }

                        // Skips the whitespace and the marker char ('#', '=' or ':') so the
                        // expression and its recorded start begin at the code itself.
                        charOffset += 1;
                        codeStartIndex += charOffset;
                        expression = expression.Substring(charOffset);
                    }

                    GetLocation(allLines, codeStartIndex, ref lastLineIndex, out lastCharIndex);
                    GetLocation(allLines, codeStartIndex + expression.Length, ref lastClientLineIndex, out lastClientCharIndex);
                    expression = AddLocation(expression, codeStartIndex, lastLineIndex, lastCharIndex, codeStartIndex + expression.Length, lastClientLineIndex, lastClientCharIndex);

                    outputBlockIndex++;

                    if (blockType.Inline)
                    {
                        // Each inline expression becomes its own method returning object;
                        // outputBlockIndex keeps method names unique within the class.
                        sb.AppendFormat("protected object __{0}_{1}()\r\n{{\r\n    return \r\n{2};\r\n}}\r\n\r\n", inlineType, outputBlockIndex, expression);
                    }
                    else
                    {
                        // Server script blocks hold members, so they are placed directly in the
                        // class body.
                        sb.AppendLine(expression);
                        sb.AppendLine();
                    }
                    hasCode = true;
                }
                else
                {
                    // A block with no end delimiter is passed over; the search resumes after its start.
                    index = codeStartIndex;
                }
            }

            if (hasStatements)
            {
                sb.AppendFormat("protected void __Embed()\r\n{{\r\n{0}}}\r\n\r\n", clientCode);
                hasCode = true;
            }

            return hasCode;
        }


        /// <summary>
        /// Returns the index of the next instance of any of the specified code blocks within the markup.
        /// </summary>
        private static int GetNextCodeBlock(string markup, int startIndex, IEnumerable<CodeBlock> codeBlocks, out CodeBlock found)
        {
            int codeStartIndex = -1;
            int codeStartOffset = int.MaxValue;
            found = null;

            foreach (CodeBlock block in codeBlocks)
            {
                var pattern = block.StartExpression;

                Match m = Match(markup, pattern, startIndex);
                if (m.Success)
                {
                    // Earliest match wins; on a tie the block listed first wins, which is why the
                    // "<%--" comment block is listed before plain "<%".
                    if (m.Index < codeStartOffset)
                    {
                        codeStartOffset = m.Index;
                        // m.Index is relative to the substring starting at startIndex, so
                        // startIndex is added back; the result points just past the start
                        // delimiter, not at it.
                        codeStartIndex = (startIndex + codeStartOffset) + m.Length;
                        found = block;
                    }
                }
            }

            return codeStartIndex;
        }


        private static int IndexOfRegEx(string text, string pattern, int startIndex = 0)
        {
            Match m = Match(text, pattern, startIndex);
            if (!m.Success)
            {
                return -1;
            }

            startIndex += m.Index;
            return startIndex;
        }


        private static Match Match(string text, string pattern, int startIndex)
        {
            // Matching runs on a substring, so every Match.Index returned here is relative to
            // startIndex and callers must add startIndex back.
            text = text.Substring(startIndex);
            return Regex.Match(text, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }


        // Add the file starting location of this code and the ending location of the code to the beginning of the code as a comment
        // so that the code can be put back to its original place in the markup later
        private static string AddLocation(string expression, int startIndex, int startLineIndex, int startCharIndex, int endIndex, int endLineIndex, int endCharIndex)
        {
            return string.Format("/*_from:{0}:{1}:{2}*/{3}/*_to:{4}:{5}:{6}*/", startIndex, startLineIndex, startCharIndex, expression, endIndex, endLineIndex, endCharIndex);
        }


        // Tracking every line every time we compute a location is horribly slow
        // So, we track the starting index for each line in the file up front (see the 'allLines' MatchCollection in ExtractCode)
        // and we figure out the starting index for the indexed expression by figuring out
        // what line number that index is on and by how many chars into that line the index is at
        private static void GetLocation(MatchCollection lines, int index, ref int lineIndex, out int charIndex)
        {
            // lineIndex only moves forward, so callers must ask for locations in increasing index
            // order for the result to be right.
            while (lines.Count > lineIndex
                && lines[lineIndex].Index <= index)
            {
                lineIndex++;
            }

            // charIndex is 1-based and lineIndex ends one past the line holding index, so it reads
            // as a 1-based line number. Example: lines starting at 0 and 10, index 12 gives
            // lineIndex 2 and charIndex 3.
            charIndex = index - lines[lineIndex - 1].Index + 1;
        }

        public static string GetNewMarkup(string markup, string code)
        {
            string result = UpdateMarkupWithCode(markup, code);
            result = AddImportDirectives(code, result);

            return result;
        }

        private static string UpdateMarkupWithCode(string markup, string code)
        {
            StringBuilder processed = new StringBuilder();

            int charIndex = 0;

            // Sort based on the starting indexes so that in the event there are multiple new expressions
            // with old expressions interlaced, we can sort them back out to their original spots prior to replacing them all
            SortedDictionary<int, CodeExpression> sortedExpressions = new SortedDictionary<int, CodeExpression>();
            while (true)
            {
                int fromIndexFirst = code.IndexOf("/*_from:", charIndex, StringComparison.InvariantCultureIgnoreCase);
                if (fromIndexFirst < 0)
                {
                    break;
                }

                // Find the end of it
                int fromIndexLast = code.IndexOf("*/", fromIndexFirst, StringComparison.InvariantCultureIgnoreCase);
                if (fromIndexLast < 0)
                {
                    break;
                }

                // End comment is always two chars (i.e. */)
                fromIndexLast += 2;

                // Splitting the marker "_from:a:b:c" on ':' takes element 1, the absolute markup
                // index; line and column are ignored here.
                int fromIndex = Convert.ToInt32(code.Substring(fromIndexFirst + 2, fromIndexLast - fromIndexFirst - 4).Split(':')[1]);

                int toIndexFirst = code.IndexOf("/*_to:", fromIndexFirst, StringComparison.InvariantCultureIgnoreCase);
                if (toIndexFirst < 0)
                {
                    break;
                }

                int toIndexLast = code.IndexOf("*/", toIndexFirst, StringComparison.InvariantCultureIgnoreCase);
                if (toIndexFirst < 0)
                {
                    break;
                }

                int toIndex = Convert.ToInt32(code.Substring(toIndexFirst + 2, toIndexLast - toIndexFirst - 4).Split(':')[1]);

                CodeExpression expression = new CodeExpression();
                expression.Expression = code.Substring(fromIndexLast, toIndexFirst - fromIndexLast);
                expression.FromIndex = fromIndex;
                expression.ToIndex = toIndex;

                // Add to our sorted list so we can put them back in order later
                sortedExpressions.Add(fromIndex, expression);

                // Continues after the "_to" comment so the next pair is searched after this
                // expression.
                charIndex = toIndexLast;
            }

            int lastIndex = 0;
            foreach (CodeExpression expression in sortedExpressions.Values)
            {
                // Add the markup between the last code expression and this one...
                processed.Append(markup.Substring(lastIndex, expression.FromIndex - lastIndex));

                // ...then tack on the code expression
                processed.Append(expression.Expression);

                // Markup between FromIndex and ToIndex is replaced, so the original code text is
                // dropped and the possibly changed expression stands in its place.
                lastIndex = expression.ToIndex;
            }

            // Finish off with any markup after the last code expression
            processed.Append(markup.Substring(lastIndex, markup.Length - lastIndex));
            return processed.ToString();
        }

        private static string AddImportDirectives(string code, string markup)
        {
            int importIndex = 0;
            List<string> imports = new List<string>();

            while (true)
            {
                // Find the start of an import namespace comment
                int importFirstIndex = code.IndexOf("/*_import:", importIndex, StringComparison.InvariantCultureIgnoreCase);
                if (importFirstIndex < 0)
                {
                    break;
                }

                // Find the end of it
                int importLastIndex = code.IndexOf("*/", importFirstIndex, StringComparison.InvariantCultureIgnoreCase);
                if (importLastIndex < 0)
                {
                    break;
                }

                // Skip the comment start
                importFirstIndex += 10;

                string import = code.Substring(importFirstIndex, importLastIndex - importFirstIndex);

                // helpers are not required in aspx files
                if (!mNotImportNamespaces.Contains(import))
                {
                    imports.Add(import);
                }

                importIndex = importLastIndex;
            }

            if (imports.Count > 0)
            {
                // If there is a directive...
                int index = 0;

                var importDirectives = GetDirectives(markup);

                // ...start new directives after the last existing one
                if (importDirectives != null && importDirectives.Count > 0)
                {
                    var lastImport = importDirectives[importDirectives.Count - 1];
                    // The last directive of any type is used as the insert point, not only the
                    // last Import.
                    index = lastImport.Index + lastImport.Length;
                }

                var newMarkup = new StringBuilder();
                newMarkup.Append(markup.Substring(0, index));

                // Add all import directives
                foreach (string import in imports)
                {
                    // After an existing directive each new one goes on its own line; at the file
                    // start each is followed by a newline so the markup still starts on a fresh
                    // line.
                    if (index > 0)
                    {
                        newMarkup.AppendLine();
                    }

                    newMarkup.AppendFormat("<%@ Import Namespace=\"{0}\" %>", import);

                    if (index <= 0)
                    {
                        newMarkup.AppendLine();
                    }
                }

                newMarkup.Append(markup.Substring(index));

                markup = newMarkup.ToString();
            }

            return markup;
        }

        private static IEnumerable<string> GetDirectives(string markup, string type)
        {
            return GetDirectives(markup).Cast<Match>()
                .Where(m => m.Groups[1].ToString().Equals(type, StringComparison.InvariantCultureIgnoreCase))
                .Select(m => m.ToString());
        }

        private static MatchCollection GetDirectives(string markup)
        {
            // Group 1 is the directive name; the body allows '%' only when not followed by '>', so
            // the match stops at the first "%>".
            return Regex.Matches(markup, @"<%@\s*(\w+)\s*(?:[^%]|%[^>])+%>", REGEX_OPTIONS);
        }

        private static string GetPropertyValue(string directive, string name)
        {
            // The name is inserted into the pattern unescaped and the match is case-insensitive;
            // quotes around the value are optional, and an unquoted value runs until the next
            // quote or the end.
            Match m = Regex.Match(directive, @"\s*" + name + @"\s*=\s*""?([^""]*)""?", REGEX_OPTIONS);
            if (!m.Success)
            {
                return null;
            }

            return m.Groups[1].ToString();
        }


        // These helper namespaces are already added to any web project by default
        private static readonly HashSet<string> mNotImportNamespaces = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            "CMS.Helpers",
        };
    }
}
