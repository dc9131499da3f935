// Stand-in for Android.Text: the text watcher contract and event arguments a TextView raises when its
// text is set, the editable text they hand over, the length filter an EditText applies to its text and the
// input type numbers, and Html.FromHtml (the text without its markup: spans draw nothing here).
// Android.Text.Method: the transformation methods a TextView is given (they change nothing shown here).
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Android.Widget;
using Java.Lang;

namespace Android.Text
{
	public enum FromHtmlOptions
	{
		ModeLegacy = 0,
		ModeCompact = 63,
	}

	public interface ISpanned : ICharSequence
	{
	}

	public static class Html
	{
		public static ISpanned FromHtml(string source, FromHtmlOptions flags) =>
			new SpannedText(System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(source ?? "", "<[^>]*>", "")));

		sealed class SpannedText : Java.Lang.Object, ISpanned
		{
			readonly string text;

			public SpannedText(string text) => this.text = text;

			public char CharAt(int index) => text[index];
			public int Length() => text.Length;
			public override string ToString() => text;
			public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		}
	}

	public interface IEditable : ICharSequence
	{
		IEditable Append(string text);
		void Clear();
	}

	public interface ITextWatcher : IJavaObject
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(ICharSequence s, int start, int count, int after);
		void OnTextChanged(ICharSequence s, int start, int before, int count);
	}

	public interface IInputFilter : IJavaObject
	{
	}

	// A span that is not copied with the text (marks a watcher as such).
	public interface INoCopySpan : IJavaObject
	{
	}

	[Flags]
	public enum InputTypes
	{
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		NumberFlagDecimal = 0x2000,
		TextFlagCapWords = 0x2000,
		TextFlagCapSentences = 0x4000,
	}

	// Text set on an EditText with this filter is cut to Max characters.
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max) => Max = max;

		public int Max { get; }
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
		{
			Text = text;
			Start = start;
			BeforeCount = beforeCount;
			AfterCount = afterCount;
		}

		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) => Editable = editable;

		public IEditable Editable { get; }
	}

	// A TextView's text as an IEditable: changing it sets the view's Text (and fires its events).
	sealed class ViewEditable : Java.Lang.Object, IEditable
	{
		readonly TextView view;

		public ViewEditable(TextView view) => this.view = view;

		public IEditable Append(string text)
		{
			view.Text += text;
			return this;
		}

		public void Clear() => view.Text = "";
		public char CharAt(int index) => view.Text[index];
		public int Length() => view.Text.Length;
		public override string ToString() => view.Text;
		public IEnumerator<char> GetEnumerator() => view.Text.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod : IJavaObject
	{
	}

	// Shows dots for the characters (on a device).
	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		PasswordTransformationMethod()
		{
		}

		public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
	}

	// Shows the characters as typed, line breaks hidden.
	public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		HideReturnsTransformationMethod()
		{
		}

		public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
	}
}
