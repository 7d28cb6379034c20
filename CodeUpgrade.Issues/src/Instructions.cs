/*
 * Holds a parsed BBCode sequence node and renders it as HTML or plain text. The constructor is
 * internal, so instances come only from this assembly, and ToString returns the same text as
 * ToText.
 */
using CodeKicker.BBCode;
using CodeKicker.BBCode.SyntaxTree;

namespace Kentico.CodeUpgrade.Issues {
	public sealed class Instructions {
		private readonly SequenceNode mRepresentation;

		internal Instructions(SequenceNode representation) {
			mRepresentation = representation;
		}

		public string ToHtml() {
			return mRepresentation.ToHtml();
		}

		public string ToText() {
			return mRepresentation.ToText();
		}

		public override string ToString() {
			return mRepresentation.ToText();
		}

	}
}
