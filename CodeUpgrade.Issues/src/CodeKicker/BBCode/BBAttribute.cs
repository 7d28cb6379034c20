using System;

using CodeKicker.BBCode.SyntaxTree;

namespace CodeKicker.BBCode
{
    /// <summary>
    /// Defines an attribute of a BBCode tag.
    /// </summary>
    public class BBAttribute
    {
        /// <summary>
        /// Defaults to no content transformer and HtmlAttributeEncode encoding.
        /// </summary>
        public BBAttribute(string id, string name)
            : this(id, name, null)
        {
        }

        public BBAttribute(string id, string name, Func<IAttributeRenderingContext, string> contentTransformer)
            : this(id, name, contentTransformer, HtmlEncodingMode.HtmlAttributeEncode)
        {
        }


        /// <summary>
        /// id and name are required. A value cast to HtmlEncodingMode that is not a defined member
        /// is rejected.
        /// </summary>
        public BBAttribute(string id, string name, Func<IAttributeRenderingContext, string> contentTransformer, HtmlEncodingMode htmlEncodingMode)
        {
            if (id == null) throw new ArgumentNullException("id");
            if (name == null) throw new ArgumentNullException("name");
            if (!Enum.IsDefined(typeof(HtmlEncodingMode), htmlEncodingMode)) throw new ArgumentException("htmlEncodingMode");

            ID = id;
            Name = name;
            ContentTransformer = contentTransformer;
            HtmlEncodingMode = htmlEncodingMode;
        }


        public string ID { get; private set; }
        public string Name { get; private set; }


        /// <summary>
        /// [ContentTransformer] property contains a function transforming the element's conent before rendering.
        /// For example the content of a URL element (for example [url ContentTransformer=SafeUrlTransformer.Instance]www.codeproject.com[/url])
        /// is transformed into the href content of the html link (&lt;a href="http://www.codeproject.com"&gt;www.codeproject.com&lt;/a&gt;).
        /// </summary>
        public Func<IAttributeRenderingContext, string> ContentTransformer { get; private set; }

        /// <summary>
        /// The HTML encoding mode is used when the parser has to render a BBTag with both an opening and a closing tag and the attribute is part of the opening tag.
        /// Example: The attribute "size" is part of the opening size tag [size size=1.2em]Test[/size].
        /// </summary>
        public HtmlEncodingMode HtmlEncodingMode
        {
            get;
            // Unlike the other properties this can change after construction. The setter does not
            // check that the value is defined.
            set;
        }

        /// <summary>
        /// Adapts a transformer that sees only the attribute value. Null stays null, so the result
        /// can go straight to a constructor.
        /// </summary>
        public static Func<IAttributeRenderingContext, string> AdaptLegacyContentTransformer(Func<string, string> contentTransformer)
        {
            if (contentTransformer == null) return null;
            return ctx => contentTransformer(ctx.AttributeValue);
        }
    }

    public class TextSpanReplaceInfo
    {
        /// <summary>
        /// Index and length must be non-negative. Replacement is not checked.
        /// </summary>
        public TextSpanReplaceInfo(int index, int length, SyntaxTreeNode replacement)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index");
            if (length < 0) throw new ArgumentOutOfRangeException("index");

            Index = index;
            Length = length;
            Replacement = replacement;
        }

        public int Index { get; private set; }
        public int Length { get; private set; }
        public SyntaxTreeNode Replacement { get; private set; }
    }
}
