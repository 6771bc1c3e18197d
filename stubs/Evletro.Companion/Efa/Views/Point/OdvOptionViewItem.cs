// Stands in for the vendor framework library: one option (tag plus commands) under a point.
using System.Windows.Input;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Point
{
    /// <summary>
    /// An option shown for a point; tapping it runs its commands. InitContent builds it.
    /// </summary>
    public class OdvOptionViewItem : StackLayout
    {
        private readonly ICommand[] _commands;

        public string Tag { get; }

        public OdvOptionViewItem(string tag, ICommand[] commands)
        {
            Tag = tag;
            _commands = commands ?? new ICommand[0];
            InitContent();
        }

        protected virtual void InitContent() { }

        /// <summary>Runs every command that can run, in order, with the tag as parameter.</summary>
        protected void FireCommands()
        {
            foreach (ICommand command in _commands)
            {
                if (command != null && command.CanExecute(Tag))
                    command.Execute(Tag);
            }
        }
    }
}
