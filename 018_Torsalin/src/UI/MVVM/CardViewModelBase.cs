/*
 * Runs the Save and Cancel commands for an editing card and shows their failures in ErrorText. A
 * derived class puts its saving work in SaveInternal and its closing work in CancelInternal. Save
 * calls SaveInternal and then CancelInternal, so a card closes only after a save that threw
 * nothing. Cancel clears ErrorText and calls CancelInternal alone. The visibility and content
 * properties hold state for the view to bind.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Diagnostics;

namespace Torsalin.UI.MVVM
{
    public abstract class CardViewModelBase : ViewModelBase
    {
        private string errorText;
        private UIElement cardContainerContent;
        private RelayCommand saveCommand;
        private RelayCommand cancelCommand;
        private Visibility waitContainerVisibility;
        private Visibility cardContainerVisibility;
        public string ErrorText
        {
            get => this.errorText;
            set => this.SetPropertyValue(nameof(this.ErrorText), this.errorText, value, v => this.errorText = v);
        }
        public Visibility WaitContainerVisibility
        {
            get => this.waitContainerVisibility;
            set => this.SetPropertyValue(nameof(this.WaitContainerVisibility), this.waitContainerVisibility, value, v => this.waitContainerVisibility = v);
        }
        public Visibility CardContainerVisibility
        {
            get => this.cardContainerVisibility;
            set => this.SetPropertyValue(nameof(this.CardContainerVisibility), this.cardContainerVisibility, value, v => this.cardContainerVisibility = v);
        }
        public UIElement CardContainerContent
        {
            get => this.cardContainerContent;
            set => this.SetPropertyValue(nameof(this.CardContainerContent), this.cardContainerContent, value, v => this.cardContainerContent = v);
        }
        /// <summary>
        /// Each command is built on first read and then reused, so every binding on one instance
        /// shares it; can-execute asks the overridable predicates below.
        /// </summary>
        public RelayCommand SaveCommand => this.saveCommand ?? (this.saveCommand = new RelayCommand(() => this.Save(), () => this.SaveCanExecute()));
        public RelayCommand CancelCommand => this.cancelCommand ?? (this.cancelCommand = new RelayCommand(() => this.Cancel(), () => this.CancelCanExecute()));
        protected CardViewModelBase() { }

        protected virtual bool SaveCanExecute() => true;
        protected virtual bool CancelCanExecute() => true;
        private void Cancel()
        {
            // Clearing first keeps a message from an earlier failed save from staying on a card
            // being closed.
            this.ErrorText = string.Empty;
            // Закрываем PageFrame.
            this.CancelInternal();
        }
        private void Save()
        {
            this.ErrorText = string.Empty;
            // SqlException is caught before Exception because it derives from it; swapping the
            // clauses would hide the fixed database message behind the raw driver text.
            try
            {
                // If SaveInternal throws, CancelInternal is skipped, so the card stays open
                // showing ErrorText.
                this.SaveInternal();
                // Закрываем PageFrame.
                this.CancelInternal();
            }
            catch (SqlException)
            {
                this.ErrorText = "Нет доступа к базе данных. Обратитесь к администратору.";
            }
            catch (Exception e)
            {
                this.ErrorText = e.Message;
            }
        }
        protected virtual void SaveInternal() { }
        /// <summary>
        /// Without an override, Debug.Fail reports in debug builds only; release builds do nothing
        /// here.
        /// </summary>
        protected virtual void CancelInternal() =>  Debug.Fail(string.Format("Error nothing to Cancel. {0}. Expected override {1} method", this.Caption, nameof(this.CancelInternal)));
    }
}
