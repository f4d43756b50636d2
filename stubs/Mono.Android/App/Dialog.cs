// Stand-in for Android.App Dialog, AlertDialog (+Builder) and DatePickerDialog: a shown dialog belongs to its
// activity, its window's views appear in the screen dump and take the typed taps (see Android.Device.Phone).
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : IDialogInterface
    {
        readonly Context _context;
        Window _window;

        public Dialog(Context context) { _context = context; }
        /// <summary>
        /// The theme argument is ignored here and the dialog is built as with the one-argument
        /// constructor, unlike Android, where the theme styles the dialog's window.
        /// </summary>
        public Dialog(Context context, int theme) : this(context) { }

        public Context Context { get { return _context; } }

        public Window Window { get { return _window ?? (_window = new Window(_context)); } }

        internal bool IsShowing { get; private set; }

        internal bool Cancelable = true;

        internal Activity OwnerActivity { get { return _context as Activity; } }

        internal event EventHandler Dismissed;

        public void SetContentView(View view) { Window.SetContentView(view); }

        public void Show()
        {
            if (!Looper.IsMainThread) { global::Android.Device.Ams.Post(Show); return; }
            if (IsShowing) return;
            IsShowing = true;
            if (OwnerActivity != null) OwnerActivity.Dialogs.Add(this);
            if (!Window.DecorView.IsAttachedToWindow) Window.DecorView.AttachToWindow();
        }

        public void Dismiss()
        {
            if (!Looper.IsMainThread) { global::Android.Device.Ams.Post(Dismiss); return; }
            DismissNow();
        }

        /// <summary>
        /// When Cancelable is false this stub does nothing, unlike Android, where Dialog.cancel
        /// dismisses anyway and the cancelable flag only governs the back key and touches outside
        /// the dialog.
        /// </summary>
        public void Cancel() { if (Cancelable) Dismiss(); }

        internal void DismissNow()
        {
            if (!IsShowing) return;
            IsShowing = false;
            if (OwnerActivity != null) OwnerActivity.Dialogs.Remove(this);
            if (Window.DecorView.IsAttachedToWindow) Window.DecorView.DetachFromWindow();
            var h = Dismissed;
            if (h != null) h(this, EventArgs.Empty);
        }

        // Title line for the screen dump.
        internal virtual string Describe() { return GetType().Name; }
    }

    public partial class AlertDialog
    {
        IDialogInterfaceOnClickListener _listListener;

        internal AlertDialog(Context context) : base(context) { }

        public ListView ListView { get; private set; }

        internal override string Describe() { return "AlertDialog (list: item alert N)"; }

        // `item alert N`: a row of the dialog's list was tapped.
        internal void ClickItem(int which)
        {
            if (_listListener != null) _listListener.OnClick(this, which);
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            IListAdapter _adapter;
            IDialogInterfaceOnClickListener _listener;

            public Builder(Context context) { _context = context; }

            public Builder SetAdapter(IListAdapter adapter, IDialogInterfaceOnClickListener listener)
            {
                _adapter = adapter;
                _listener = listener;
                return this;
            }

            public AlertDialog Create()
            {
                var d = new AlertDialog(_context);
                if (_adapter != null)
                {
                    d.ListView = new ListView(_context);
                    d.ListView.Adapter = _adapter;
                    d.SetContentView(d.ListView);
                }
                d._listListener = _listener;
                return d;
            }

            public AlertDialog Show()
            {
                var d = Create();
                d.Show();
                return d;
            }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> _callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            _callBack = callBack;
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
        }

        internal DateTime Date { get; set; }

        internal override string Describe()
        {
            return "DatePickerDialog " + Date.ToString("yyyy-MM-dd") + " (type date YYYY-MM-DD, tap alert_positive / alert_negative)";
        }

        // The OK (true) or Cancel (false) button.
        internal void Answer(bool ok)
        {
            if (ok && _callBack != null) _callBack(this, new DateSetEventArgs(Date));
            Dismiss();
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }
            public DateTime Date { get; private set; }
        }
    }
}
