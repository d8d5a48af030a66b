/*
 * Hosts a list of abonents next to a chat area that is created on demand. Activated reads abonent
 * numbers from the shared chat property. When numbers are present, it creates the chat control if
 * it is not in the chat dock, hides the greeting text and opens a tab for those numbers. When the
 * chat reports that all its tabs are closed, the control is removed, the shared numbers are
 * cleared and the greeting shows again.
 */
using Torsalin.GenUI.Controls;
using System.Windows;

namespace Priravo.Controls.AbonentControls
{
    /// <summary>
    /// Логика взаимодействия для AbonentWithChatForm.xaml
    /// </summary>
    public partial class AbonentWithChatForm : UIPageContent
    {
        /// <summary>
        /// Null until the first activation that finds abonent numbers, and null again after all
        /// chat tabs close.
        /// </summary>
        private Priravo.Controls.AbonentControls.ChatControl chatControl;
        private Priravo.Controls.AbonentControls.AbonentsList abonentControl;
        public AbonentWithChatForm() :
            base()
        {
            InitializeComponent();
            abonentControl = new AbonentsList();
            dockAbonent.Children.Add(abonentControl);
        }

        /// <summary>
        /// Событие закрытия всех открытых вкладок чата.
        /// </summary>
        void chatControl_AlltabsClosed()
        {

            dockChat.Children.Remove(chatControl);
            chatControl = null;
            // Clearing the numbers means later activations skip reopening the chat until something
            // sets new numbers.
            Torsalin.ReferenceCollector.RC.Get<Priravo.Client.Linking.IChatProperty>().SetAbonentsNumbers(null);
            textHello.Visibility = Visibility.Visible;
        }

        
        private void CreateChat()
        {
            chatControl = new ChatControl();
            chatControl.Margin = new System.Windows.Thickness(0, 4, 4, 4);
            chatControl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            chatControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            // Takes the page's size once, at creation; it is not updated afterwards.
            chatControl.Height = this.Height;
            chatControl.Width = this.Width;
            dockChat.Children.Add(chatControl);
            chatControl.AlltabsClosed += chatControl_AlltabsClosed;
            // Starts hidden; Activated shows it right after creating it.
            chatControl.Visibility = Visibility.Collapsed;
        }

        public override void Activated()
        {
            base.Activated();
            var prop = Torsalin.ReferenceCollector.RC.Get<Priravo.Client.Linking.IChatProperty>();
            if (prop != null)
                if (prop.GetAbonentsNumbers() != null)
                {
                    // Also true when the field is null, so a closed chat is rebuilt with a fresh
                    // control.
                    if (!dockChat.Children.Contains(chatControl))
                    {
                        CreateChat();
                    }
                    textHello.Visibility = Visibility.Collapsed;
                    chatControl.Visibility = Visibility.Visible;
                    chatControl.OpenTab(prop.GetAbonentsNumbers());
                }

        }

        public override bool IsCloseable()
        {
            // This page always refuses to close.
            return false;
        }
    }
}
