// Stand-in for Android.Views, Android.Widget and Android.Text: the views that layouts and dialogs hold, and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        internal string Name;
        internal ViewStates State;

        public View(Context context)
        {
        }

        /// <summary>
        /// Defaults to 0 here, where an Android view without an id reports View.NoId, -1.
        /// </summary>
        public int Id { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public ViewStates Visibility
        {
            get => State;
            set
            {
                if (State != value)
                {
                    Host.Print($"[view] {Name} {value.ToString().ToLowerInvariant()} {string.Join(" | ", Host.Texts(this))}".TrimEnd());
                }
                State = value;
            }
        }

        public event EventHandler Click;

        /// <summary>
        /// Ignored here; Android stores the padding for layout.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        internal virtual void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual IEnumerable<View> All() => new[] { this };

        internal View Find(int id) => All().FirstOrDefault(v => v.Id == id);
    }

    public sealed class WindowManagerBadTokenException : Exception
    {
        public WindowManagerBadTokenException(string message) : base(message)
        {
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child) => children.Add(child);

        internal override IEnumerable<View> All() => base.All().Concat(children.SelectMany(c => c.All()));
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public void SetTextColor(Android.Graphics.Color color) => Host.Print($"[view] {Name ?? Text} text color {color}");
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public Android.Text.InputTypes InputType { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }

        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class ArrayAdapter : Java.Lang.Object
    {
        public void SetDropDownViewResource(int resource)
        {
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        /// <summary>
        /// The items are dropped; an Android adapter keeps them for the spinner to list.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
        {
        }
    }

    public class Spinner : View
    {
        public Spinner(Context context) : base(context)
        {
        }

        public ArrayAdapter Adapter { get; set; }

        public int SelectedItemPosition { get; internal set; }
    }

    public sealed class Toast : Java.Lang.Object
    {
        private string text;
        private ToastLength duration;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text, duration = duration };

        public void Show() => Host.Print($"[toast] {text} ({duration})");

        public void Cancel() => Host.Print($"[toast] cancelled: {text}");
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
    }
}
