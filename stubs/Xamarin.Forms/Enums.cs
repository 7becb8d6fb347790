// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum FontAttributes
    {
        None = 0,
        Bold = 1,
        Italic = 2
    }

    public enum TextAlignment
    {
        Start,
        Center,
        End
    }

    [Flags]
    public enum TextDecorations
    {
        None = 0,
        Underline = 1,
        Strikethrough = 2
    }

    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        HeadTruncation,
        TailTruncation,
        MiddleTruncation
    }

    public enum Aspect
    {
        AspectFit,
        AspectFill,
        Fill
    }

    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }

    public enum SeparatorVisibility
    {
        Default,
        None
    }

    public enum EditorAutoSizeOption
    {
        Disabled,
        TextChanges
    }

    /// <summary>
    /// Each of these is a plain Keyboard, told apart only by reference; in Xamarin.Forms, Numeric,
    /// Email and the others are separate Keyboard subclasses.
    /// </summary>
    public class Keyboard
    {
        Keyboard()
        {
        }

        public static Keyboard Default { get; } = new Keyboard();
        public static Keyboard Plain { get; } = new Keyboard();
        public static Keyboard Numeric { get; } = new Keyboard();
        public static Keyboard Email { get; } = new Keyboard();
    }
}
