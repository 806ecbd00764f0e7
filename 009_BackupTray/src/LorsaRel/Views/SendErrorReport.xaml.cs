/*
 * A WPF window collects an error report through a user-name box, three text boxes with
 * autocomplete (email, contact number, ticket number) and a message box, and sends it through the
 * view model's command. For each autocomplete field, a text change filters the view model's
 * suggestion list by a case-insensitive prefix, fills in the first case-sensitive match with the
 * added tail selected, and shows or collapses that field's list box. Each field's key handler
 * moves between the box and its list with Up and Down, and closes the list on Tab, Enter or
 * Escape. Per-field state (`_currentInput` and its contact and ticket counterparts) holds the text
 * the user actually typed, so it can be put back when the user leaves the list.
 * `SendErrorReport_Loaded` must run before the other handlers, because it assigns the list-box
 * fields they use. Window-level handlers keep a fixed focus order, and collapse the lists on
 * clicks, drags and loss of activation.
 */
using LorsaRel.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace LorsaRel.Views
{
    public partial class SendErrorReport : Window
    {
        /// <summary>
        /// Created in the constructor and set as the DataContext; every handler reads or writes it,
        /// and its two events close or hide this window.
        /// </summary>
        private ErrorReportViewModel errorReportVM;
        /// <summary>
        /// Alias of PART_EmailItemList, assigned in SendErrorReport_Loaded; it is null before then.
        /// </summary>
        private ListBox itemList;
        /// <summary>
        /// Replaced with the view model's EmailSuggestionList on every non-empty Email text change;
        /// it is the source that each filter pass reads.
        /// </summary>
        private ObservableCollection<string> emailList;

        /// <summary>
        /// Alias of PART_ContactItemList, assigned in SendErrorReport_Loaded like itemList.
        /// </summary>
        private ListBox ContactListBox;
        private ObservableCollection<string> contactList;

        /// <summary>
        /// Alias of PART_TicketItemList, assigned in SendErrorReport_Loaded like itemList.
        /// </summary>
        private ListBox TicketListBox;
        private ObservableCollection<string> ticketList;

        /// <summary>
        /// The Email text as typed, without the autocompleted tail. A text change compares against
        /// it to tell typing from deleting, and leaving the list restores it. Example: after typing
        /// "b" with "bob@y" filled in, this holds "b".
        /// </summary>
        string _currentInput = "";
        /// <summary>
        /// The last full string filled in by autocomplete. When the box text equals it (as in the
        /// re-entrant TextChanged raised by the fill itself), no new completion is attempted.
        /// </summary>
        string _currentSuggestion = "";
        /// <summary>
        /// These three describe the fill. Example: typed "ab" with suggestion "abcd" gives start 2
        /// and length 2, which selects "cd" so the next keystroke replaces it.
        /// </summary>
        string _currentText = "";
        private int _selectionStart;
        private int _selectionLength;

        /// <summary>
        /// Contact counterparts of the email autocomplete state above, used the same way by
        /// Contact_TextChanged and Contact_PreviewKeyDown.
        /// </summary>
        string _currentContactInput = "";
        string _currentContactSuggestion = "";
        string _currentContactText = "";
        private int _selectionStartContact;
        private int _selectionLengthContact;

        /// <summary>
        /// Ticket counterparts of the email autocomplete state, used by Ticket_TextChanged and
        /// Ticket_PreviewKeyDown.
        /// </summary>
        string _currentTicketInput = "";
        string _currentTicketSuggestion = "";
        string _currentTicketText = "";
        private int _selectionStartTicket;
        private int _selectionLengthTicket;
        /// <summary>
        /// Captured from its own Loaded event, and shown only while the email suggestion list is
        /// not visible.
        /// </summary>
        private TextBlock emailErrorMessage;


        /// <summary>
        /// Wires the view model before it becomes the DataContext, so its close and hide events
        /// reach this window from the start.
        /// </summary>
        public SendErrorReport()
        {
            InitializeComponent();
            errorReportVM = new ErrorReportViewModel();
            this.errorReportVM.CloseAppEvent += new ErrorReportViewModel.CloseApp(Vm_OTPWindowCloseRecieved);
            this.errorReportVM.HideWindowEvent += new ErrorReportViewModel.HideWindowHandler(HideWindow);
            this.DataContext = errorReportVM;
            // A left-button release anywhere in the window goes through the handler below, which
            // collapses an open suggestion list.
            PreviewMouseLeftButtonUp += SendErrorReportControl_PreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Collapses at most one open suggestion list per click, checking email, then contact, then
        /// ticket. The early returns skip collapsing when a field's text box holds mouse capture
        /// while that field's list has keyboard focus.
        /// </summary>
        private void SendErrorReportControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this != null)
            {
                if (Email.IsMouseCaptureWithin && this.PART_EmailItemList.IsFocused)
                    return;
                if (Contact.IsMouseCaptureWithin && this.PART_ContactItemList.IsFocused)
                    return;
                if (Ticket.IsMouseCaptureWithin && this.PART_TicketItemList.IsFocused)
                    return;
            }

            // Clearing SelectedItem before collapsing leaves SelectedIndex at -1, so the next Down
            // key in the box focuses the first item instead of advancing from an old selection.
            var isEmailListVisible = this.PART_EmailItemList.Visibility == Visibility.Visible;
            if (isEmailListVisible)
            {
                PART_EmailItemList.SelectedItem = null;
                PART_EmailItemList.Visibility = Visibility.Collapsed;
            }
            else if (this.PART_ContactItemList != null && this.PART_ContactItemList.Visibility == Visibility.Visible)
            {
                PART_ContactItemList.SelectedItem = null;
                PART_ContactItemList.Visibility = Visibility.Collapsed;
            }
            else if (this.PART_TicketItemList != null && this.PART_TicketItemList.Visibility == Visibility.Visible)
            {
                PART_TicketItemList.SelectedItem = null;
                PART_TicketItemList.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Places the window, copies the view-model values into the three boxes, wires the key and
        /// text handlers and list boxes, then focuses the first empty required field. Any exception
        /// is swallowed, so a failure stops the remaining setup silently.
        /// </summary>
        private void SendErrorReport_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // WorkArea excludes the taskbar, so subtracting Width and Height pins the window
                // to the bottom-right corner. Example: a right edge of 1920 and a Width of 400
                // give Left = 1520.
                Rect workingArea = System.Windows.SystemParameters.WorkArea;
                Left = workingArea.Right - Width;
                Top = workingArea.Bottom - Height;

                if (errorReportVM == null)
                {
                    errorReportVM = new ErrorReportViewModel();
                }
                // The text is filled in before TextChanged is subscribed a few lines down, so this
                // initial value does not run the filter and autocomplete through that
                // subscription.
                Email.Text = errorReportVM.EmailAddress;
                // Seeding the typed-input marker with the prefilled text means only characters
                // typed after this point count as growth for autocomplete.
                this._currentInput = Email.Text;

                this.Email.PreviewKeyDown += new KeyEventHandler(this.Email_PreviewKeyDown);
                Email.TextChanged += Email_TextChanged;

                Contact.Text = errorReportVM.ContactNo;
                this._currentContactInput = Contact.Text;
                this.Contact.PreviewKeyDown += new KeyEventHandler(this.Contact_PreviewKeyDown);
                Contact.TextChanged += Contact_TextChanged;

                Ticket.Text = errorReportVM.TicketNum;
                this._currentTicketInput = Ticket.Text;
                this.Ticket.PreviewKeyDown += new KeyEventHandler(this.Ticket_PreviewKeyDown);
                Ticket.TextChanged += Ticket_TextChanged;

                // Each field starts closed, and its suggestion source is filled before the list
                // box is wired to selection and click handlers.
                errorReportVM.IsEmailSuggestionOpen = false;
                errorReportVM.FillEmailSuggestionList();
                // From here on, the handlers reach the list boxes through these fields rather than
                // the PART_ names.
                itemList = PART_EmailItemList;
                itemList.SelectionChanged += ItemList_SelectionChanged;
                itemList.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ItemList_PreviewMouseLeftButtonDown);

                errorReportVM.IsContactOpen = false;
                errorReportVM.FillContactSuggestionList();
                ContactListBox = PART_ContactItemList;
                this.ContactListBox.SelectionChanged += new SelectionChangedEventHandler(this.ContactListBox_SelectionChanged);
                ContactListBox.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ContactListBox_PreviewMouseLeftButtonDown);

                errorReportVM.IsTicketOpen = false;
                errorReportVM.FillContactSuggestionList();
                TicketListBox = PART_TicketItemList;
                this.TicketListBox.SelectionChanged += new SelectionChangedEventHandler(this.TicketListBox_SelectionChanged);
                TicketListBox.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TicketListBox_PreviewMouseLeftButtonDown);

                // Focus goes to the first empty one of user name, email and message, in that
                // order; the same order is used by Button_Click.
                if (String.IsNullOrEmpty(errorReportVM.UserName))
                {
                    unametxt.Focus();
                }
                else if (String.IsNullOrEmpty(errorReportVM.EmailAddress))
                {
                    Email.Focus();
                }
                else if (string.IsNullOrEmpty(errorReportVM.Message.Trim()))
                {
                    MessageBox.Focus();
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles every Email text change. Empty text resets the typed marker and closes the list.
        /// Otherwise the suggestions are filtered by prefix and sorted, autocomplete runs if the
        /// text grew, and the list is shown or hidden by the match count. The final text is always
        /// copied into EmailAddress, including for empty text.
        /// </summary>
        private void Email_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(Email.Text))
                {
                    _currentInput = string.Empty;
                    itemList.Visibility = Visibility.Collapsed;
                    errorReportVM.IsEmailSuggestionOpen = false;
                    e.Handled = true;
                }
                else if (errorReportVM != null)
                {
                    // Example: suggestions {"Bob@x", "bob@y", "alice@z"}, with the user typing "b"
                    // into an empty box. The filter keeps both "bob" entries, sorted "Bob@x" then
                    // "bob@y". The case-sensitive fill picks "bob@y".
                    var input = Email.Text;
                    emailList = errorReportVM.EmailSuggestionList;
                    var filtered = new List<string>();

                    // Matching lower-cases both sides, so "B" and "b" select the same entries for
                    // the list.
                    filtered.Clear();
                    if (this.emailList != null)
                    {
                        foreach (var item in this.emailList)
                        {
                            if (item.ToLowerInvariant().StartsWith(input.ToLower()))
                                filtered.Add(item);
                        }
                    }
                    // OrdinalIgnoreCase orders the list alphabetically regardless of letter case,
                    // so the visible order and the fill candidate order agree.
                    filtered.Sort(StringComparer.OrdinalIgnoreCase);

                    // The fill runs only when the text got longer than the last typed input.
                    // Deleting "bo" back to "b" (length 1, not greater than 2) therefore leaves
                    // the text alone instead of re-filling it.
                    if (input.Length > _currentInput.Length && input != _currentSuggestion)
                    {
                        // This StartsWith is case-sensitive, so an entry that differs from the
                        // input only in case is listed but not filled in. With no case-sensitive
                        // match, the result is null and nothing is filled.
                        _currentSuggestion = filtered.FirstOrDefault(x => x.StartsWith(input));
                        if (_currentSuggestion != null)
                        {
                            _currentText = _currentSuggestion;
                            _selectionStart = input.Length;
                            _selectionLength = _currentSuggestion.Length - input.Length;

                            // Assigning Text raises this handler again before the lines below run.
                            // In that nested call the text equals _currentSuggestion, so it skips
                            // the fill and only refreshes the list.
                            Email.Text = _currentText;
                            // Selecting the appended tail lets the next typed character overwrite
                            // the suggestion.
                            Email.Select(_selectionStart, _selectionLength);
                        }
                    }
                    // This runs after any nested call, so the marker ends as the typed prefix
                    // ("b") and not the filled text ("bob@y").
                    _currentInput = input;

                    // The list's visibility and the view-model flag are always set together, so
                    // both describe the same open state.
                    if (filtered.Count > 0)
                    {
                        itemList.ItemsSource = filtered;
                        errorReportVM.IsEmailSuggestionOpen = true;
                        itemList.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        itemList.ItemsSource = null;
                        errorReportVM.IsEmailSuggestionOpen = false;
                        itemList.Visibility = Visibility.Collapsed;
                    }
                    e.Handled = true;
                }
                // Both branches reach this line, so the view model's email always mirrors the box
                // after a successful pass.
                errorReportVM.EmailAddress = Email.Text;
            }
            catch { }
        }

        /// <summary>
        /// Keyboard navigation for the email list. Down and Up move into the list and along it,
        /// Right accepts the filled-in text, and Tab, Enter or Escape close the list. Arrow keys
        /// are marked handled so the caret does not also move in the box.
        /// </summary>
        private void Email_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The index is read before focus moves to the list, because the branches below
                // choose their action from the state before this key.
                var selectedIndex = itemList.SelectedIndex;

                if (e.Key == Key.Down)
                {
                    itemList.Focus();
                    if (selectedIndex == -1)
                    {
                        // With nothing selected, Down focuses the first item container.
                        // ContainerFromIndex returns null when the container is not generated, for
                        // example while the list is collapsed, and then nothing is focused.
                        ListBoxItem item = itemList.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    else if (itemList.SelectedIndex < itemList.Items.Count - 1)
                    {
                        itemList.SelectedIndex++;
                    }
                    else
                    {
                        // Down on the last item leaves the list: the selection is dropped and the
                        // typed text is put back, so the box no longer shows the last highlighted
                        // suggestion.
                        itemList.SelectedItem = null;
                        Email.Text = _currentInput;
                        Email.Focus();
                        Email.CaretIndex = Email.Text.Length;
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    itemList.Focus();

                    // Up on the first item returns to the box and restores the typed text, when
                    // the box currently shows something else (such as the selected suggestion).
                    if (selectedIndex == 0 && _currentInput != Email.Text)
                    {
                        itemList.SelectedItem = null;
                        Email.Text = _currentInput;
                        Email.CaretIndex = Email.Text.Length;
                        Email.Focus();
                    }
                    else if (selectedIndex == -1)
                    {
                        // Up with nothing selected enters the list from the bottom, by focusing
                        // the last container.
                        ListBoxItem item = itemList.ItemContainerGenerator.ContainerFromIndex(itemList.Items.Count - 1) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    else if (itemList.SelectedIndex > 0)
                        itemList.SelectedIndex--;
                    e.Handled = true;
                }
                else if (e.Key == Key.Right && _currentInput != Email.Text)
                {
                    _currentInput = Email.Text;
                    Email.CaretIndex = Email.Text.Length;
                    Email.Focus();
                }
                // This is a separate if, so it is checked after the arrow branches. Tab and Enter
                // move on to Contact, and Escape keeps focus in Email; in every case the list
                // closes with no selection.
                if (e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Escape)
                {
                    itemList.Visibility = Visibility.Collapsed;
                    errorReportVM.IsEmailSuggestionOpen = false;
                    itemList.SelectedItem = null;

                    if (e.Key == Key.Escape)
                    {
                        Email.Focus();
                    }
                    else
                    {
                        Contact.Focus();
                    }
                    _currentInput = Email.Text;
                    Email.CaretIndex = Email.Text.Length;
                    e.Handled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Both a press in the list and a selection change apply the current selection. The press
        /// runs before the clicked item becomes selected, and the SelectionChanged that follows
        /// copies the clicked item.
        /// </summary>
        private void ItemList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            EmailSelectionFromListBox();
        }

        private void ItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EmailSelectionFromListBox();
        }

        /// <summary>
        /// Copies the selected suggestion into Email with Email_TextChanged detached, so the copy
        /// does not refilter or autocomplete. It then reattaches the handler, stores the text in
        /// the view model and validates it. This happens even when nothing is selected, which
        /// revalidates the current text.
        /// </summary>
        private void EmailSelectionFromListBox()
        {
            try
            {
                if (itemList.ItemsSource != null)
                {
                    Email.TextChanged -= Email_TextChanged;
                    if (itemList.SelectedIndex != -1)
                    {
                        Email.Text = itemList.SelectedItem.ToString();
                        _currentInput = Email.Text;
                        Email.CaretIndex = Email.Text.Length;

                        // The list holds mouse capture only during a click, so a mouse pick closes
                        // the list, while keyboard movement keeps it open.
                        if (itemList != null && itemList.IsMouseCaptured)
                        {
                            itemList.Visibility = Visibility.Collapsed;
                        }

                        // Focus returns to the selected item, so further Up and Down keys keep
                        // moving through the list.
                        ListBoxItem item = itemList.ItemContainerGenerator.ContainerFromIndex(itemList.SelectedIndex) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    Email.TextChanged += Email_TextChanged;
                    errorReportVM.EmailAddress = Email.Text;
                    errorReportVM.ValidateEmailAddress();
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters typed characters for the contact number. The whole input is rejected if any
        /// character is a non-digit, or is a '+' while Contact already contains one. Example: "12a"
        /// is rejected because of "a", and a second "+" is rejected silently.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                var text = e.Text;
                // Iterate through each character and check for a second '+' or a non-digit
                for (int i = 0; i < text.Length; i++)
                {
                    char currentChar = text[i];

                    if (currentChar == '+' && Contact.Text.Contains('+'))
                    {
                        e.Handled = true;
                        return;
                    }
                    else if (!char.IsDigit(currentChar) && currentChar != '+')
                    {
                        // The view model's contact message is hidden so that only ErrorTxt, the
                        // invalid-character message, shows.
                        if (ValidationMessage.IsVisible)
                        {
                            errorReportVM.ContactNoErrorMessageVisible = false;
                        }
                        ErrorTxt.Visibility = Visibility.Visible;
                        e.Handled = true;
                        return;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The Space key is cancelled at the key stage, so spaces cannot be typed into the box that
        /// uses this handler.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Accepts a paste only when it is text made entirely of digits; any other data format is
        /// cancelled. Unlike typing, a pasted '+' is rejected: pasting "+123" is cancelled.
        /// </summary>
        private void TextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                if (e.DataObject.GetDataPresent(System.Windows.DataFormats.Text))
                {
                    string pastedText = e.DataObject.GetData(System.Windows.DataFormats.Text) as string;
                    if (!IsTextNumeric(pastedText))
                    {
                        e.CancelCommand();
                    }
                }
                else
                {
                    e.CancelCommand();
                }
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Returns true for an empty string, because the loop has nothing to reject.
        /// </summary>
        private bool IsTextNumeric(string text)
        {
            foreach (char c in text)
            {
                if (!Char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the contact length after removing '+'. Because &amp;&amp; binds tighter than ||,
        /// the length message shows when the text is non-empty with fewer than 7 digits, or when it
        /// has more than 20. Example: "+12345" strips to 5 characters and shows the message, while
        /// empty text shows none.
        /// </summary>
        private void ContactTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var contactNumber = Contact.Text.Replace("+", "");
                if (!string.IsNullOrEmpty(Contact.Text) && contactNumber.Trim().Length < 7 || contactNumber.Trim().Length > 20)
                {
                    // The length message and the invalid-character message are kept mutually
                    // exclusive, so showing one hides the other.
                    if (ErrorTxt.IsVisible)
                    {
                        ErrorTxt.Visibility = Visibility.Collapsed;
                    }
                    errorReportVM.ContactNoErrorMessageVisible = true;
                }
                else
                {
                    errorReportVM.ContactNoErrorMessageVisible = false;
                    ErrorTxt.Visibility = Visibility.Collapsed;
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enumerable.All returns true for an empty string, so empty text counts as valid here.
        /// </summary>
        private bool IsValidContactNumber(string text)
        {
            return (text).All(char.IsDigit);
        }

        /// <summary>
        /// Same navigation as Email_PreviewKeyDown, applied to the contact list. Tab and Enter move
        /// on to Ticket, and Escape keeps focus in Contact.
        /// </summary>
        private void Contact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var selectedIndex = ContactListBox.SelectedIndex;

                if (e.Key == Key.Down)
                {
                    ContactListBox.Focus();
                    if (selectedIndex == -1)
                    {
                        ListBoxItem item = ContactListBox.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    else if (ContactListBox.SelectedIndex < ContactListBox.Items.Count - 1)
                    {
                        ContactListBox.SelectedIndex++;
                    }
                    else
                    {
                        ContactListBox.SelectedItem = null;
                        Contact.Text = _currentContactInput;
                        Contact.Focus();
                        Contact.CaretIndex = Contact.Text.Length;
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    ContactListBox.Focus();

                    if (selectedIndex == 0 && _currentContactInput != Email.Text)
                    {
                        ContactListBox.SelectedItem = null;
                        Contact.Text = _currentContactInput;
                        Contact.CaretIndex = Contact.Text.Length;
                        Contact.Focus();
                    }
                    else if (selectedIndex == -1)
                    {
                        ListBoxItem item = ContactListBox.ItemContainerGenerator.ContainerFromIndex(ContactListBox.Items.Count - 1) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    else if (ContactListBox.SelectedIndex > 0)
                        ContactListBox.SelectedIndex--;
                    e.Handled = true;
                }
                else if (e.Key == Key.Right && _currentContactInput != Contact.Text)
                {
                    _currentContactInput = Contact.Text;
                    Contact.CaretIndex = Contact.Text.Length;
                    Contact.Focus();
                }
                if (e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Escape)
                {
                    ContactListBox.Visibility = Visibility.Collapsed;
                    errorReportVM.IsContactOpen = false;
                    ContactListBox.SelectedItem = null;

                    if (e.Key == Key.Escape)
                    {
                        Contact.Focus();
                    }
                    else
                    {
                        Ticket.Focus();
                    }
                    _currentContactInput = Contact.Text;
                    Contact.CaretIndex = Contact.Text.Length;
                    e.Handled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Same filter-and-autocomplete pass as Email_TextChanged, using ContactSuggestionList and
        /// the contact state fields; the result is copied into ContactNo.
        /// </summary>
        private void Contact_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(Contact.Text))
                {
                    _currentContactInput = string.Empty;
                    ContactListBox.Visibility = Visibility.Collapsed;
                    errorReportVM.IsContactOpen = false;
                    e.Handled = true;
                }
                else if (errorReportVM != null)
                {
                    var input = Contact.Text;
                    contactList = errorReportVM.ContactSuggestionList;
                    var filtered = new List<string>();

                    filtered.Clear();
                    if (this.contactList != null)
                    {
                        foreach (var item in this.contactList)
                        {
                            if (item.ToLowerInvariant().StartsWith(input.ToLower()))
                                filtered.Add(item);
                        }
                    }
                    filtered.Sort(StringComparer.OrdinalIgnoreCase);

                    // As for email, the fill runs only when the text grew and differs from the
                    // last filled suggestion. Example: input "12" with "1234" available fills
                    // "1234" and selects "34".
                    if (input.Length > _currentContactInput.Length && input != _currentContactSuggestion)
                    {
                        _currentContactSuggestion = filtered.FirstOrDefault(x => x.StartsWith(input));
                        if (_currentContactSuggestion != null)
                        {
                            _currentContactText = _currentContactSuggestion;
                            _selectionStartContact = input.Length;
                            _selectionLengthContact = _currentContactSuggestion.Length - input.Length;
                            Contact.Text = _currentContactText;
                            Contact.Select(_selectionStartContact, _selectionLengthContact);
                        }
                    }
                    _currentContactInput = input;

                    if (filtered.Count > 0)
                    {
                        ContactListBox.ItemsSource = filtered;
                        errorReportVM.IsContactOpen = true;
                        ContactListBox.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ContactListBox.ItemsSource = null;
                        errorReportVM.IsContactOpen = false;
                        ContactListBox.Visibility = Visibility.Collapsed;
                    }
                    e.Handled = true;
                }
                errorReportVM.ContactNo = Contact.Text;
            }
            catch { }
        }

        private void ContactListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContactSelectionFromListBox();
        }

        private void ContactListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ContactSelectionFromListBox();
        }

        /// <summary>
        /// Copies the selected contact suggestion into Contact with Contact_TextChanged detached,
        /// so the copy does not refilter. The list closes only for a mouse pick, and focus returns
        /// to the selected item.
        /// </summary>
        private void ContactSelectionFromListBox()
        {
            try
            {
                if (ContactListBox.ItemsSource != null)
                {
                    Contact.TextChanged -= Contact_TextChanged;
                    if (ContactListBox.SelectedIndex != -1)
                    {
                        Contact.Text = ContactListBox.SelectedItem.ToString();
                        _currentContactInput = Contact.Text;
                        Contact.CaretIndex = Contact.Text.Length;

                        if (ContactListBox != null && ContactListBox.IsMouseCaptured)
                        {
                            ContactListBox.Visibility = Visibility.Collapsed;
                        }

                        ListBoxItem item = ContactListBox.ItemContainerGenerator.ContainerFromIndex(ContactListBox.SelectedIndex) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    Contact.TextChanged += Contact_TextChanged;
                }
            }
            catch { }
        }

        /// <summary>
        /// Same filter-and-autocomplete pass as Email_TextChanged, using TicketSuggestionList and
        /// the ticket state fields; the result is copied into TicketNum.
        /// </summary>
        private void Ticket_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(Ticket.Text))
                {
                    _currentTicketInput = string.Empty;
                    TicketListBox.Visibility = Visibility.Collapsed;
                    errorReportVM.IsTicketOpen = false;
                    e.Handled = true;
                }
                else if (errorReportVM != null)
                {
                    var input = Ticket.Text;
                    ticketList = errorReportVM.TicketSuggestionList;
                    var filtered = new List<string>();

                    filtered.Clear();
                    if (this.ticketList != null)
                    {
                        foreach (var item in this.ticketList)
                        {
                            if (item.ToLowerInvariant().StartsWith(input.ToLower()))
                                filtered.Add(item);
                        }
                    }
                    filtered.Sort(StringComparer.OrdinalIgnoreCase);

                    if (input.Length > _currentTicketInput.Length && input != _currentTicketSuggestion)
                    {
                        _currentTicketSuggestion = filtered.FirstOrDefault(x => x.StartsWith(input));
                        if (_currentTicketSuggestion != null)
                        {
                            _currentTicketText = _currentTicketSuggestion;
                            _selectionStartTicket = input.Length;
                            _selectionLengthTicket = _currentTicketSuggestion.Length - input.Length;
                            Ticket.Text = _currentTicketText;
                            Ticket.Select(_selectionStartTicket, _selectionLengthTicket);
                        }
                    }
                    _currentTicketInput = input;

                    if (filtered.Count > 0)
                    {
                        TicketListBox.ItemsSource = filtered;
                        errorReportVM.IsTicketOpen = true;
                        TicketListBox.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        TicketListBox.ItemsSource = null;
                        errorReportVM.IsTicketOpen = false;
                        TicketListBox.Visibility = Visibility.Collapsed;
                    }
                    e.Handled = true;
                }
                errorReportVM.TicketNum = Ticket.Text;
            }
            catch { }
        }
        /// <summary>
        /// Same navigation as Email_PreviewKeyDown, applied to the ticket list. Tab and Enter move
        /// on to MessageBox, and Escape keeps focus in Ticket.
        /// </summary>
        private void Ticket_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var selectedIndex = TicketListBox.SelectedIndex;

                if (e.Key == Key.Down)
                {
                    TicketListBox.Focus();
                    if (selectedIndex == -1)
                    {
                        ListBoxItem item = TicketListBox.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    else if (TicketListBox.SelectedIndex < TicketListBox.Items.Count - 1)
                    {
                        TicketListBox.SelectedIndex++;
                    }
                    else
                    {
                        TicketListBox.SelectedItem = null;
                        Ticket.Text = _currentTicketInput;
                        Ticket.Focus();
                        Ticket.CaretIndex = Ticket.Text.Length;
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    TicketListBox.Focus();

                    if (selectedIndex == 0 && _currentTicketInput != Email.Text)
                    {
                        TicketListBox.SelectedItem = null;
                        Ticket.Text = _currentTicketInput;
                        Ticket.CaretIndex = Ticket.Text.Length;
                        Ticket.Focus();
                    }
                    else if (selectedIndex == -1)
                    {
                        ListBoxItem item = TicketListBox.ItemContainerGenerator.ContainerFromIndex(TicketListBox.Items.Count - 1) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    else if (TicketListBox.SelectedIndex > 0)
                        TicketListBox.SelectedIndex--;
                    e.Handled = true;
                }
                else if (e.Key == Key.Right && _currentTicketInput != Ticket.Text)
                {
                    _currentTicketInput = Ticket.Text;
                    Ticket.CaretIndex = Ticket.Text.Length;
                    Ticket.Focus();
                }
                if (e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Escape)
                {
                    TicketListBox.Visibility = Visibility.Collapsed;
                    errorReportVM.IsTicketOpen = false;
                    TicketListBox.SelectedItem = null;

                    if (e.Key == Key.Escape)
                    {
                        Ticket.Focus();
                    }
                    else
                    {
                        MessageBox.Focus();
                    }
                    _currentTicketInput = Ticket.Text;
                    Ticket.CaretIndex = Ticket.Text.Length;
                    e.Handled = true;
                }
            }
            catch { }
        }

        private void TicketListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TicketSelectionFromListBox();
        }

        private void TicketListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TicketSelectionFromListBox();
        }

        /// <summary>
        /// Copies the selected ticket suggestion into Ticket with Ticket_TextChanged detached. The
        /// list closes only for a mouse pick, and focus returns to the selected item.
        /// </summary>
        private void TicketSelectionFromListBox()
        {
            try
            {
                if (TicketListBox.ItemsSource != null)
                {
                    Ticket.TextChanged -= Ticket_TextChanged;
                    if (TicketListBox.SelectedIndex != -1)
                    {
                        Ticket.Text = TicketListBox.SelectedItem.ToString();
                        _currentTicketInput = Ticket.Text;
                        Ticket.CaretIndex = Ticket.Text.Length;

                        if (TicketListBox != null && TicketListBox.IsMouseCaptured)
                        {
                            TicketListBox.Visibility = Visibility.Collapsed;
                        }

                        ListBoxItem item = TicketListBox.ItemContainerGenerator.ContainerFromIndex(TicketListBox.SelectedIndex) as ListBoxItem;
                        if (item != null)
                            item.Focus();
                    }
                    Ticket.TextChanged += Ticket_TextChanged;
                }
            }
            catch { }
        }

        /// <summary>
        /// Repeats the 7-to-20 length check when Contact loses focus, using the same &amp;&amp; /
        /// || grouping. This version counts the whole trimmed text including '+', and it always
        /// hides the invalid-character message afterwards.
        /// </summary>
        private void Contact_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(Contact.Text) && Contact.Text.Trim().Length < 7 || Contact.Text.Trim().Length > 20)
                {
                    errorReportVM.ContactNoErrorMessageVisible = true;
                }
                else
                {
                    errorReportVM.ContactNoErrorMessageVisible = false;
                }

                if (ErrorTxt.IsVisible)
                {
                    ErrorTxt.Visibility = Visibility.Collapsed;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Puts the caret at the start of any text box that uses this handler when it loads.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;

            if (textBox != null)
            {
                textBox.CaretIndex = 0; // Set caret to the start
            }
        }

        /// <summary>
        /// When the window loses activation, all three suggestion-open flags in the view model are
        /// cleared; the list boxes' own Visibility is not changed here.
        /// </summary>
        private void ErrorReport_Deactivated(object sender, EventArgs e)
        {
            try
            {
                errorReportVM.IsEmailSuggestionOpen = false;
                errorReportVM.IsContactOpen = false;
                errorReportVM.IsTicketOpen = false;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// A left press drags the window. DragMove returns only after the button is released, and
        /// each open flag is then set off and back on, so its final value is unchanged. For any
        /// button, each visible list then closes, and its typed text is restored.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                DragMove();

                if (errorReportVM.IsEmailSuggestionOpen)
                {
                    errorReportVM.IsEmailSuggestionOpen = false;
                    errorReportVM.IsEmailSuggestionOpen = true;
                }
                if (errorReportVM.IsContactOpen)
                {
                    errorReportVM.IsContactOpen = false;
                    errorReportVM.IsContactOpen = true;
                }
                if (errorReportVM.IsTicketOpen)
                {
                    errorReportVM.IsTicketOpen = false;
                    errorReportVM.IsTicketOpen = true;
                }
            }
            // The typed text is put back only when it is non-empty, so an empty marker leaves the
            // current box text in place.
            if (itemList.Visibility == Visibility.Visible)
            {
                Email.Focus();
                if (!string.IsNullOrEmpty(_currentInput))
                {
                    Email.Text = _currentInput;
                }
                Email.CaretIndex = Email.Text.Length;
                itemList.SelectedItem = null;
                itemList.Visibility = Visibility.Collapsed;
            }
            if (ContactListBox.Visibility == Visibility.Visible)
            {
                Contact.Focus();
                if (!string.IsNullOrEmpty(_currentContactInput))
                {
                    Contact.Text = _currentContactInput;
                }
                Contact.CaretIndex = Contact.Text.Length;
                ContactListBox.SelectedItem = null;
                ContactListBox.Visibility = Visibility.Collapsed;
            }
            if (TicketListBox.Visibility == Visibility.Visible)
            {
                Ticket.Focus();
                if (!string.IsNullOrEmpty(_currentTicketInput))
                {
                    Ticket.Text = _currentTicketInput;
                }
                Ticket.CaretIndex = Ticket.Text.Length;
                TicketListBox.SelectedItem = null;
                TicketListBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs when the view model raises CloseAppEvent, and closes the window.
        /// </summary>
        private void Vm_OTPWindowCloseRecieved()
        {
            Close();
        }

        /// <summary>
        /// Runs when the view model raises HideWindowEvent; it hides the window without closing it,
        /// so the instance and its view model remain.
        /// </summary>
        private void HideWindow()
        {
            try
            {
                this.Visibility = Visibility.Hidden;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Collapses all three lists and clears their selections, then focuses the first empty one
        /// of user name, email and message. The ?. operator means a null Message counts as empty.
        /// HandleTabOrEnterClick also calls this method with null arguments, which it does not use.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                itemList.Visibility = Visibility.Collapsed;
                itemList.SelectedItem = null;
                ContactListBox.Visibility = Visibility.Collapsed;
                ContactListBox.SelectedItem = null;
                TicketListBox.Visibility = Visibility.Collapsed;
                TicketListBox.SelectedItem = null;
                var message = errorReportVM.Message?.Trim();
                if (string.IsNullOrEmpty(errorReportVM.UserName))
                {
                    unametxt.Focus();
                }
                else if (string.IsNullOrEmpty(errorReportVM.EmailAddress))
                {
                    Email.Focus();
                }
                else if (string.IsNullOrEmpty(message))
                {
                    MessageBox.Focus();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Window-level keys. Tab or Enter with no modifier outside MessageBox closes every list,
        /// moves focus along the fixed order and marks the key handled, which stops the default Tab
        /// move. Right closes every list. Shift+Tab goes to HandleShiftTab.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Enter || e.Key == Key.Tab)
                {
                    // Requiring ModifierKeys.None keeps Shift+Tab out of this branch, so only the
                    // reverse handler below sees it.
                    if (Keyboard.Modifiers == ModifierKeys.None && !MessageBox.IsFocused)
                    {
                        itemList.Visibility = Visibility.Collapsed;
                        itemList.SelectedItem = null;
                        ContactListBox.Visibility = Visibility.Collapsed;
                        ContactListBox.SelectedItem = null;
                        TicketListBox.Visibility = Visibility.Collapsed;
                        TicketListBox.SelectedItem = null;
                        HandleTabOrEnterClick(e.Key);
                        e.Handled = true;
                    }
                }
                if (e.Key == Key.Right)
                {
                    itemList.Visibility = Visibility.Collapsed;
                    itemList.SelectedItem = null;
                    ContactListBox.Visibility = Visibility.Collapsed;
                    ContactListBox.SelectedItem = null;
                    TicketListBox.Visibility = Visibility.Collapsed;
                    TicketListBox.SelectedItem = null;
                }
                // Shift+Tab is marked handled even when HandleShiftTab matches no focused control,
                // so from the user-name box, for example, focus stays where it is.
                if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    HandleShiftTab();
                    e.Handled = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Moves focus in the order user name, Email, Contact, Ticket, MessageBox, SendButton. On
        /// SendButton, Enter runs the send command if CanExecute allows it, after Button_Click has
        /// collapsed the lists and focused any empty required field. Tab from SendButton wraps to
        /// the user-name box if it is empty, otherwise to Email.
        /// </summary>
        private void HandleTabOrEnterClick(Key key)
        {
            if (unametxt.IsFocused)
            {
                Email.Focus();
            }
            else if (Email.IsFocused)
            {
                Contact.Focus();
            }
            else if (Contact.IsFocused)
            {
                Ticket.Focus();
            }
            else if (Ticket.IsFocused)
            {
                MessageBox.Focus();
            }
            else if (MessageBox.IsFocused)
            {
                if (key == Key.Tab)
                {
                    SendButton.Focus();
                }
            }
            else if (SendButton.IsFocused)
            {
                if (key == Key.Enter)
                {
                    if (SendButton.Command.CanExecute(null))
                    {
                        Button_Click(null, null);
                        SendButton.Command.Execute(null);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(errorReportVM.UserName))
                    {
                        unametxt.Focus();
                    }
                    else
                        Email.Focus();
                }
            }
        }

        /// <summary>
        /// Moves focus in the reverse order SendButton, MessageBox, Ticket, Contact, Email, and
        /// wraps from Email to SendButton. The user-name box has no branch, so focus does not move
        /// from it.
        /// </summary>
        private void HandleShiftTab()
        {
            if (SendButton.IsFocused)
            {
                MessageBox.Focus();
            }
            else if (MessageBox.IsFocused)
            {
                Ticket.Focus();
            }
            else if (Ticket.IsFocused)
            {
                Contact.Focus();
            }
            else if (Contact.IsFocused)
            {
                Email.Focus();
            }
            else if (Email.IsFocused)
            {
                SendButton.Focus();
            }
        }

        /// <summary>
        /// Focus reaching the message box collapses any visible suggestion list and clears its
        /// selection.
        /// </summary>
        private void MessageBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (itemList.Visibility == Visibility.Visible)
                {
                    itemList.SelectedItem = null;
                    itemList.Visibility = Visibility.Collapsed;
                }
                if (ContactListBox.Visibility == Visibility.Visible)
                {
                    ContactListBox.SelectedItem = null;
                    ContactListBox.Visibility = Visibility.Collapsed;
                }
                if (TicketListBox.Visibility == Visibility.Visible)
                {
                    TicketListBox.SelectedItem = null;
                    TicketListBox.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }

        /// <summary>
        /// Keeps the email error message visible exactly when the email suggestion list is not, so
        /// the two never show at the same time.
        /// </summary>
        private void PART_EmailItemList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (emailErrorMessage != null && PART_EmailItemList != null)
            {
                emailErrorMessage.Visibility = PART_EmailItemList.IsVisible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Captures the message element when it loads, and applies the same rule once, because list
        /// visibility changes before this point had no reference to update.
        /// </summary>
        private void EmailErrorMessage_Loaded(object sender, RoutedEventArgs e)
        {
            emailErrorMessage = sender as TextBlock;
            if (emailErrorMessage != null && PART_EmailItemList != null)
            {
                emailErrorMessage.Visibility = PART_EmailItemList.IsVisible ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
