// Stand-in for Android's alert dialog and its text field, on the console: Show() prints the title and
// message and, on a background thread so the game keeps running, reads one line from standard input.
// A line becomes the text field's text and runs the positive button's handler; end of input runs the
// negative button's handler.
using System;
using System.Threading;
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog
    {
        public class Builder
        {
            string title;
            string message;
            EditText view;
            EventHandler<DialogClickEventArgs> positive;
            EventHandler<DialogClickEventArgs> negative;

            public Builder(Context context) { }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetView(EditText view)
            {
                this.view = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                positive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                negative = handler;
                return this;
            }

            // The console has no back key and nothing outside the dialog to tap, so nothing here
            // cancels it either way.
            public Builder SetCancelable(bool cancelable)
            {
                return this;
            }

            public void Show()
            {
                Console.WriteLine(title + ": " + message);
                new Thread(() =>
                {
                    string line = Console.ReadLine();
                    if (line == null)
                    {
                        negative(this, new DialogClickEventArgs());
                        return;
                    }
                    view.Text = line;
                    positive(this, new DialogClickEventArgs());
                }) { IsBackground = true }.Start();
            }
        }
    }
}

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.Widget
{
    public class EditText
    {
        public EditText(Context context) { }

        public string Text { get; set; } = "";

        public void SetSingleLine(bool singleLine) { }
    }
}
