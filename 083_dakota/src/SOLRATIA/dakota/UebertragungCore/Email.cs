/*
 * Holds an e-mail's subject, body text and attachment list in a serializable class.
 */
using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota.UebertragungCore
{
	[Serializable]
	public class Email
	{
		public string Subject { get; set; }

		public string Text { get; set; }

		public List<string> Attachments { get; set; }

		/// <summary>
		/// A new instance starts with empty strings and an empty list, so no member is null.
		/// </summary>
		public Email()
		{
			Subject = string.Empty;
			Text = string.Empty;
			Attachments = new List<string>();
		}
	}
}
