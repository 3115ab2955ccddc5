using System.Windows.Forms;

namespace Utils.WinForms
{
	/// <summary>
	/// Where the "..." goes when a text is wider than its control.
	/// </summary>
	public enum EllipsisFormat
	{
		None = 0,
		Start,
		Middle,
		End,
	}

	public static class Ellipsis
	{
		private const string EllipsisChars = "...";

		/// <summary>
		/// Returns the longest shortening of the text, with "..." at the place the format names,
		/// that fits the control's client width in the control's font; text that fits comes back
		/// unchanged.
		/// </summary>
		public static string Compact(string text, Control ctrl, EllipsisFormat format)
		{
			if (string.IsNullOrEmpty(text) || format == EllipsisFormat.None || Fits(text, ctrl))
				return text;

			// Binary search on the number of characters kept.
			int low = 0, high = text.Length - 1;
			while (low < high)
			{
				int kept = (low + high + 1) / 2;
				if (Fits(Shorten(text, kept, format), ctrl))
					low = kept;
				else
					high = kept - 1;
			}
			return Shorten(text, low, format);
		}

		private static bool Fits(string text, Control ctrl)
		{
			return TextRenderer.MeasureText(text, ctrl.Font).Width <= ctrl.ClientSize.Width;
		}

		private static string Shorten(string text, int kept, EllipsisFormat format)
		{
			switch (format)
			{
				case EllipsisFormat.Start:
					return EllipsisChars + text.Substring(text.Length - kept);
				case EllipsisFormat.Middle:
					return text.Substring(0, (kept + 1) / 2) + EllipsisChars + text.Substring(text.Length - kept / 2);
				default:
					return text.Substring(0, kept) + EllipsisChars;
			}
		}
	}
}
