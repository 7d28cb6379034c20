// Stand-in for the CodeKicker BBCode library, which no package registry serves: a small parser
// with only the members that this project calls. It parses [tag]...[/tag] for the registered
// tags, nested; a bracketed word that names no registered tag stays text (such as [ctor] in a
// signature), while a closing tag that closes no open tag, or a tag left open, is an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

using CodeKicker.BBCode.SyntaxTree;

namespace CodeKicker.BBCode
{
    /// <summary>
    /// This stub's enum has only HtmlAttributeEncode, while the library's HtmlEncodingMode also
    /// offers HtmlEncode and UnsafeDontEncode.
    /// </summary>
    public enum HtmlEncodingMode
    {
        HtmlAttributeEncode
    }

    public interface IAttributeRenderingContext
    {
        string AttributeValue { get; }
    }

    /// <summary>
    /// A tag with its HTML templates; "${content}" in the open template stands for the tag's text.
    /// </summary>
    public class BBTag
    {
        public BBTag(string name, string openTagTemplate, string closeTagTemplate)
        {
            Name = name;
            OpenTagTemplate = openTagTemplate;
            CloseTagTemplate = closeTagTemplate;
        }

        public string Name { get; private set; }
        public string OpenTagTemplate { get; private set; }
        public string CloseTagTemplate { get; private set; }
    }

    public class BBCodeParser
    {
        private static readonly Regex mTagPattern = new Regex(@"\[(/?)(\w+)\]");

        private readonly Dictionary<string, BBTag> mTags;

        public BBCodeParser(IEnumerable<BBTag> tags)
        {
            mTags = tags.ToDictionary(tag => tag.Name, StringComparer.OrdinalIgnoreCase);
        }

        public SequenceNode ParseSyntaxTree(string bbCode)
        {
            var root = new SequenceNode();
            var open = new Stack<Tuple<BBTag, SequenceNode>>();
            var current = root;
            int index = 0;

            foreach (Match match in mTagPattern.Matches(bbCode))
            {
                bool closing = match.Groups[1].Length > 0;
                string name = match.Groups[2].Value;

                if (!closing && !mTags.ContainsKey(name))
                {
                    continue;
                }

                current.Add(bbCode.Substring(index, match.Index - index));
                index = match.Index + match.Length;

                if (!closing)
                {
                    var content = new SequenceNode();
                    current.SubNodes.Add(new TagNode(mTags[name], content));
                    open.Push(Tuple.Create(mTags[name], current));
                    current = content;
                }
                else if (open.Count > 0 && string.Equals(open.Peek().Item1.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    current = open.Pop().Item2;
                }
                else
                {
                    throw new BBCodeParsingException($"Tag [/{name}] at {match.Index} closes no open tag.");
                }
            }

            if (open.Count > 0)
            {
                throw new BBCodeParsingException($"Tag [{open.Peek().Item1.Name}] is not closed.");
            }

            current.Add(bbCode.Substring(index));
            return root;
        }
    }
}

namespace CodeKicker.BBCode.SyntaxTree
{
    public abstract class SyntaxTreeNode
    {
        public abstract string ToHtml();

        public abstract string ToText();
    }

    public class SequenceNode : SyntaxTreeNode
    {
        internal readonly List<SyntaxTreeNode> SubNodes = new List<SyntaxTreeNode>();

        internal void Add(string text)
        {
            if (text.Length > 0)
            {
                SubNodes.Add(new TextNode(text));
            }
        }

        public override string ToHtml()
        {
            return string.Concat(SubNodes.Select(node => node.ToHtml()));
        }

        public override string ToText()
        {
            return string.Concat(SubNodes.Select(node => node.ToText()));
        }
    }

    internal class TextNode : SyntaxTreeNode
    {
        private readonly string mText;

        public TextNode(string text)
        {
            mText = text;
        }

        public override string ToHtml()
        {
            return WebUtility.HtmlEncode(mText);
        }

        public override string ToText()
        {
            return mText;
        }
    }

    internal class TagNode : SyntaxTreeNode
    {
        private readonly BBTag mTag;
        private readonly SequenceNode mContent;

        public TagNode(BBTag tag, SequenceNode content)
        {
            mTag = tag;
            mContent = content;
        }

        public override string ToHtml()
        {
            var open = mTag.OpenTagTemplate.Replace("${content}", WebUtility.HtmlEncode(mContent.ToText()));
            return new StringBuilder(open).Append(mContent.ToHtml()).Append(mTag.CloseTagTemplate).ToString();
        }

        public override string ToText()
        {
            return mContent.ToText();
        }
    }
}
