/*
 * Lets the user add, rename and delete package sets and add, edit and delete the packages in the
 * selected set, each with a letters-only code, a price and a description. The constructor opens a
 * PicSureDatabase transaction before any of these calls run. Save All commits it and closes; any
 * other close goes through FormClosing, which cancels it if nothing changed or the user agrees to
 * discard, and otherwise keeps the dialog open. Every action sets currentMode, whose setter
 * enables only the controls that fit that mode. Packages appear as rows of three text boxes built
 * at run time, and layout helpers keep the panels and description boxes sized so that panel_Middle
 * scrolls only vertically.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VelsaViaClient;
using PicSureDataObjects;

namespace ZenriLor
{
    public partial class MaintainPackagesDialog : Form
    {
        //-------------------------------------------------------------------------
        private enum dialogMode
        {
            /// <summary>
            /// Neutral is the resting mode; changeDialogMode asserts that each of the other modes
            /// is entered only from Neutral.
            /// </summary>
            Neutral,
            AddingPackageSet,
            EditingPackageSet,
            AddingPackage,
            EditingPackage
        }

        //-------------------------------------------------------------------------
        private dialogMode currentMode
        {
            get { return _currentMode; }
            // Assigning runs changeDialogMode, which sets the enabled state of the controls before
            // storing the mode. Every assignment therefore reapplies those states, even one to the
            // mode already current.
            set { changeDialogMode( value ); }
        }
        /// <summary>
        /// Backing field, written only at the end of changeDialogMode.
        /// </summary>
        private dialogMode _currentMode = dialogMode.Neutral;
        /// <summary>
        /// Combo index saved on entering AddingPackageSet or EditingPackageSet. Cancel in add mode
        /// reselects it, and a rename in edit mode removes the entry at this index.
        /// </summary>
        private int previousSetIndex = -1;
        /// <summary>
        /// Position of the prompt item in the sorted combo list, or -1 while the prompt is not in
        /// the list.
        /// </summary>
        private int promptDropDownIndex;
        private string promptSelectSetText = "-- Select or Add a set --";
        /// <summary>
        /// Placeholder shown in the editable combo while adding a set; button_SavePackageSet_Click
        /// rejects it as a name.
        /// </summary>
        private string promptEnterNameText = "-- Enter new set name --";
        /// <summary>
        /// The set loaded by the last combo selection, a blank set while adding, or a fresh read
        /// from the database while editing.
        /// </summary>
        private PackageSet currentPackageSet;
        /// <summary>
        /// The package being added or edited. While editing it holds the stored values that Cancel
        /// writes back into the row.
        /// </summary>
        private SetPackage currentPackage;


        //-------------------------------------------------------------------------
        private int selectedPackageRowIndex = -1;
        /// <summary>
        /// Row whose text boxes are currently editable, or -1. It is set only by
        /// changeRowEditableStatus. selectedPackageRowIndex is the highlighted row, which may be
        /// read-only.
        /// </summary>
        private int activePackageRowIndex = -1;
        /// <summary>
        /// Last seen visibility of panel_Middle's vertical scroll bar; adjustDialogLayout refits
        /// widths when this changes.
        /// </summary>
        private Boolean scrollBarVisible = false;
        /// <summary>
        /// Re-entry guard for adjustDialogLayout, since resizing boxes inside it can raise events
        /// that call it again.
        /// </summary>
        private Boolean layoutInProgress = false;
        /// <summary>
        /// Set by any set or package change; when true, closing without Save All asks before
        /// discarding.
        /// </summary>
        private Boolean anythingChanged = false;
        /// <summary>
        /// Widths given to the text boxes of new rows, one for each column. Entry 2 is refreshed
        /// whenever the description widths are recalculated.
        /// </summary>
        private int[] columnWidths = new int[3];
        private List<String> eventLog = new List<string>();
        

        //-------------------------------------------------------------------------
        private Size outsidePanelSizeSave;
        /// <summary>
        /// Table height last copied into panel_Inside.
        /// </summary>
        private int lastTableHeight;
        /// <summary>
        /// panel_Middle width that the inside panel and description widths were last fitted to.
        /// </summary>
        private int lastOutsideWidth;


        //=========================================================================
        public MaintainPackagesDialog()
        {
            // Must run first, because the lines below read sizes from the designer's controls.
            InitializeComponent();

            // Horizontal scrolling is turned off; content is instead narrowed to fit, and
            // descriptions wrap.
            panel_Middle.HorizontalScroll.Enabled = false;
            this.ActiveControl = button_CancelAll;

            // Baselines that adjustDialogLayout compares against to detect a change.
            lastTableHeight = tableLayoutPanel_Packages.Height;
            lastOutsideWidth = panel_Middle.Width;
            outsidePanelSizeSave = panel_Middle.Size;
                      
            // Subtracts 6 for the 3-pixel margins on both sides of each text box. For example, the
            // designer's 40 and 48 pixel columns give 34 and 42, the widths of its sample boxes.
            columnWidths = tableLayoutPanel_Packages.GetColumnWidths().Select( width => width-6 ).ToArray();

            // The combo is sorted, so indices follow alphabetical order of the names, not the
            // order the query returns them in.
            comboBox_PackageSets.Items.AddRange( PicSureDatabase.GetPackageSets().Select( group => group.Name ).ToArray() );
            // Nothing is selected yet, so this adds the prompt and selects it.
            addUserPromptToComboBox();
            currentMode = dialogMode.Neutral;

            // Removes the designer's four sample rows, leaving RowCount at 0.
            clearAllPackages();

            // Opened last, after the initial reads. The inserts, updates and deletes that follow
            // belong to it until Save All commits or FormClosing cancels it.
            PicSureDatabase.BeginTransaction();
        }


        //=========================================================================
        private void button_AddPackageSet_Click( object sender, EventArgs e )
        {
            // Empty strings rather than nulls, so the Equals comparisons in the save handler work
            // on a new set.
            currentPackageSet = new PackageSet()
            {
                Name = "",
                Description = ""
            };
            currentMode = dialogMode.AddingPackageSet;
        }


        //=========================================================================
        private void button_EditPackageSet_Click( object sender, EventArgs e )
        {
            // The combo text is the selected set's name. The set is reread so that the save
            // handler compares against stored values.
            currentPackageSet = PicSureDatabase.GetPackageSetByName( comboBox_PackageSets.Text );
            currentMode = dialogMode.EditingPackageSet;
        }


        //=========================================================================
        private void button_DeletePackageSet_Click( object sender, EventArgs e )
        {
            DialogResult result = MessageBox.Show(
                "The selected package set will be deleted permanently.\n"
                + "Is that what you want?",
                "",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question );
            if ( result != DialogResult.Yes ) return;

            // Deletes the set loaded at the last selection. The delete is final only when Save All
            // commits the transaction.
            PicSureDatabase.DeletePackageSet( currentPackageSet.PackageSetKey );
            comboBox_PackageSets.Items.RemoveAt( comboBox_PackageSets.SelectedIndex );
            // Clearing the selection raises SelectedIndexChanged, which returns at once for -1.
            // The Neutral mode below then restores the prompt and empties the description and
            // package table.
            comboBox_PackageSets.SelectedIndex = -1;
            anythingChanged = true;

            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void button_SavePackageSet_Click( object sender, EventArgs e )
        {
            // Trimmed values are written back, so the user sees exactly what gets stored.
            comboBox_PackageSets.Text = comboBox_PackageSets.Text.Trim();
            textBox_PackageSetDescription.Text = textBox_PackageSetDescription.Text.Trim();
            var name = comboBox_PackageSets.Text;
            var description = textBox_PackageSetDescription.Text;

            // The placeholder text is still in the combo if the user never typed a name.
            if ( string.IsNullOrWhiteSpace( name ) || name == promptEnterNameText )
            {
                MessageBox.Show(
                    "Invalid package set name.\n"
                    + "Required value is missing.",
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning );
                comboBox_PackageSets.Focus();
                return;
            }

            bool packageSetNameChanged = !currentPackageSet.Name.Equals( name );
            // True when the names differ even ignoring case. A rename that changes only letter
            // case leaves this false and so skips the duplicate-name lookup below.
            bool onlyPackageSetCaseChanged = !currentPackageSet.Name.ToLower().Equals( name.ToLower() );
            // Comparison against the values the set had when the mode began: blank for a new set,
            // stored values for an edited one.
            bool packageSetDescriptionChanged = !currentPackageSet.Description.Equals( description );

            // && binds tighter than ||: the lookup runs for every add, and for an edit only when
            // the name changed beyond letter case.
            if ( currentMode == dialogMode.AddingPackageSet ||
                onlyPackageSetCaseChanged && currentMode == dialogMode.EditingPackageSet )
            {
                PackageSet pset = PicSureDatabase.GetPackageSetByName( name );
                if ( pset != null )
                {
                    MessageBox.Show(
                        "Invalid package set name.\n"
                        + "An existing package set has the same name.",
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning );
                    comboBox_PackageSets.Focus();
                    return;
                }
            }

            // Single | evaluates both flags; anythingChanged stays true once set.
            anythingChanged |= packageSetNameChanged | packageSetDescriptionChanged;

            currentPackageSet.Name = name;
            currentPackageSet.Description = description;

            switch ( currentMode )
            {
                case dialogMode.AddingPackageSet:
                    currentPackageSet.Insert();
                    // The prompt goes first, while its stored index is still its place in the
                    // sorted list. Setting SelectedIndex raises SelectedIndexChanged, which loads
                    // the new set and returns the dialog to Neutral.
                    removeUserPromptFromComboBox();
                    // On the sorted combo, Add returns the position where the name landed, not the
                    // end of the list.
                    comboBox_PackageSets.SelectedIndex = comboBox_PackageSets.Items.Add( name );
                    break;
                case dialogMode.EditingPackageSet:
                    currentPackageSet.Update();
                    // The old name is removed from its saved position and the new name is added at
                    // its sorted place. Selecting it reloads the set through SelectedIndexChanged.
                    if ( packageSetNameChanged )
                    {
                        comboBox_PackageSets.Items.RemoveAt( previousSetIndex );
                        comboBox_PackageSets.SelectedIndex = comboBox_PackageSets.Items.Add( name );
                    }
                    break;
            }
            // Neutral switches the combo back to DropDownList and re-enables the set buttons.
            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void button_CancelPackageSet_Click( object sender, EventArgs e )
        {
            // Reselecting the saved index restores the previous choice. If that was a real set,
            // SelectedIndexChanged reloads its packages, which entering add mode had cleared.
            if ( currentMode == dialogMode.AddingPackageSet )
                comboBox_PackageSets.SelectedIndex = previousSetIndex;
            // Only the description is restored here. Returning the combo to DropDownList in
            // Neutral shows the selected item again.
            if ( currentMode == dialogMode.EditingPackageSet )
                textBox_PackageSetDescription.Text = currentPackageSet.Description;
            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void comboBox_PackageSets_SelectedIndexChanged( object sender, EventArgs e )
        {
            // This also fires when code sets SelectedIndex, so it ignores both 'no selection' and
            // the prompt entry.
            if ( comboBox_PackageSets.SelectedIndex == -1 ||
                comboBox_PackageSets.SelectedIndex == promptDropDownIndex ) return;

            String name = ( String ) comboBox_PackageSets.SelectedItem;
            currentPackageSet = PicSureDatabase.GetPackageSetByName( name );
            IEnumerable<SetPackage> pkgs = PicSureDatabase.GetPackages( currentPackageSet.PackageSetKey );

            textBox_PackageSetDescription.Text = currentPackageSet.Description;
            // Rows are rebuilt from scratch for the chosen set; each row's code box keeps the
            // package key in its Tag.
            clearAllPackages();
            foreach ( var package in PicSureDatabase.GetPackages( currentPackageSet.PackageSetKey ) )
                addPackageRow( package );

            // Layout runs before the height pass so the heights are measured at the widths that
            // layout sets.
            adjustDialogLayout();
            adjustAllTextBoxHeights();
            // Also clears any row highlight, and enables the set Edit and Delete buttons and
            // package Add because a set is now selected.
            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void comboBox_PackageSets_DropDown( object sender, EventArgs e )
        {
            // Removing the prompt while the list is open keeps the user from picking it.
            removeUserPromptFromComboBox();
        }


        //=========================================================================
        private void comboBox_PackageSets_DropDownClosed( object sender, EventArgs e )
        {
            // If the user chose nothing, no item is selected, so addUserPromptToComboBox puts the
            // prompt back and shows it.
            addUserPromptToComboBox();
        }


        //=========================================================================
        private void button_AddPackage_Click( object sender, EventArgs e )
        {
            // The key links the new package to the current set. The price comes from converting
            // empty dollar text.
            currentPackage = new SetPackage()
            {
                PackageSetKey = currentPackageSet.PackageSetKey,
                Code = "",
                Price = Utility.DollarsTextToCents( "" ),
                Description = ""
            };

            // The row index equals the old row count; for example, with 3 rows the new one is row
            // 3.
            int rowIndex = addPackageRow( currentPackage );
            changeSelectedPackageRow( rowIndex );
            // Also moves focus to the code box and makes this the active row.
            changeRowEditableStatus( rowIndex, true );
            adjustDialogLayout();
            adjustAllTextBoxHeights();
            scrollPackageRowIntoView( rowIndex );
            // Set before saving, so cancelling the new row still counts as a change when the
            // dialog closes.
            anythingChanged = true;

            // The mode is set last; changeDialogMode then disables everything except package Save
            // and Cancel.
            currentMode = dialogMode.AddingPackage;
        }


        //=========================================================================
        private void button_EditPackage_Click( object sender, EventArgs e )
        {
            // Nothing happens without a selection, or when the selected row is already open for
            // editing.
            if ( selectedPackageRowIndex == -1 || selectedPackageRowIndex == activePackageRowIndex ) return;
            TextBox codeTextbox = ( TextBox ) tableLayoutPanel_Packages
                .GetControlFromPosition( 0, selectedPackageRowIndex );
            // The key was boxed into Tag by addPackageRow, or by the save handler after an insert.
            int packageKey = ( int ) codeTextbox.Tag;
            currentPackage = new SetPackage( packageKey );
            // Loads the stored values, so that Cancel can restore the row from them.
            currentPackage.Get();

            changeRowEditableStatus( selectedPackageRowIndex, true );
            currentMode = dialogMode.EditingPackage;
        }


        //=========================================================================
        private void button_DeletePackage_Click( object sender, EventArgs e )
        {
            DialogResult result = MessageBox.Show(
                "The selected package will be deleted permanently.\n"
                + "Is that what you want?",
                "",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question );
            if ( result != DialogResult.Yes ) return;

            // The package key comes from the selected row's code box.
            TextBox codeTextbox = ( TextBox ) tableLayoutPanel_Packages
                .GetControlFromPosition( 0, selectedPackageRowIndex );
            int packageKey = ( int ) codeTextbox.Tag;
            currentPackage = new SetPackage( packageKey );
            currentPackage.Delete();

            // The row is removed from the table only when it is not the row open for editing.
            if ( selectedPackageRowIndex == -1 || selectedPackageRowIndex == activePackageRowIndex ) return;
            // Later rows shift up one position, so the indices of rows below the deleted one
            // change.
            removePackageRow( selectedPackageRowIndex );
            selectedPackageRowIndex = -1;
            adjustDialogLayout();
            anythingChanged = true;

            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void button_SavePackage_Click( object sender, EventArgs e )
        {
            TextBox textBox;
            String badParamMessage = null;

            // All three cells are read from the active row, the one made editable by Add or Edit.
            textBox = ( TextBox ) tableLayoutPanel_Packages
                .GetControlFromPosition( 0, activePackageRowIndex ); // Code
            textBox.Text = textBox.Text.Trim();
            String code = textBox.Text;

            // Checks run in order and the first failure wins. Empty code, then a code already in
            // another row (ignoring case), then any non-letter, then a code that could be confused
            // with a combination of other codes.
            if ( String.IsNullOrWhiteSpace( code ) )
                badParamMessage = "Invalid package code.\n"
                    + "Required value is missing.";
            else if ( isDuplicatePackageCode( code ) )
                badParamMessage = "Invalid package code.\n"
                    + "An existing package in this set has the same code.";
            else if ( !isAllAlphabetic( code ) )
                badParamMessage = "Invalid package code.\n"
                    + "Package codes must consist of only letters.";
            else if ( isAmbiguousPackageCode( code ) )
                badParamMessage = "Invalid package code.\n"
                    + "Code value will cause ambiguity when package codes are entered at order-entry time.";

            if ( badParamMessage != null )
            {
                MessageBox.Show(
                    badParamMessage,
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning );
                // The row stays editable and the mode unchanged, so the user can correct the code
                // and save again.
                textBox.SelectAll();
                textBox.Focus();
                return;
            }


            textBox = ( TextBox ) tableLayoutPanel_Packages
                .GetControlFromPosition( 1, activePackageRowIndex ); // Price
            textBox.Text = textBox.Text.Trim();
            // An empty price is taken as zero. A parsed price is shown back with two decimals, so
            // "5" becomes "5.00" and "2.5" becomes "2.50".
            if ( String.IsNullOrEmpty( textBox.Text ) ) textBox.Text = "0.00";
            if ( Single.TryParse( textBox.Text, out float priceDollars ) )
                textBox.Text = priceDollars.ToString( "0.00" );
            else
            {
                MessageBox.Show(
                    "Value for Price is invalid.",
                    "Add Package",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning );
                textBox.SelectAll();
                textBox.Focus();
                return;
            }
            // Converted from the reformatted text, so the cents match what the box shows.
            int priceCents = Utility.DollarsTextToCents( textBox.Text );


            textBox = ( TextBox ) tableLayoutPanel_Packages
                .GetControlFromPosition( 2, activePackageRowIndex ); // Description
            textBox.Text = textBox.Text.Trim();
            String description = textBox.Text;


            // Compared against the values in place when the mode began: blank ones for a new
            // package, stored ones for an edited one.
            if ( !currentPackage.Code.Equals( code ) )
                anythingChanged = true;
            if ( currentPackage.Price != priceCents )
                anythingChanged = true;
            if ( !currentPackage.Description.Equals( description ) )
                anythingChanged = true;

            currentPackage.Code = code;
            currentPackage.Price = priceCents;
            currentPackage.Description = description;

            switch ( currentMode )
            {
                case dialogMode.AddingPackage:
                    currentPackage.Insert();
                    textBox = ( TextBox ) tableLayoutPanel_Packages
                        .GetControlFromPosition( 0, activePackageRowIndex ); // Code
                    // The code box gets the key assigned by the insert, so Edit and Delete can
                    // find this package later.
                    textBox.Tag = currentPackage.PackageKey;
                    anythingChanged = true;
                    break;
                case dialogMode.EditingPackage:
                    currentPackage.Update();
                    break;
            }
            // Neutral clears the selection. Because a row is still active,
            // changeSelectedPackageRow first returns that row to read-only and resets
            // activePackageRowIndex.
            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void button_CancelPackage_Click( object sender, EventArgs e )
        {
            if ( currentMode == dialogMode.EditingPackage )
            {
                // Writes the stored values, loaded when editing began, back over whatever the user
                // typed.
                int packageRow = activePackageRowIndex;
                TextBox textBox;

                textBox = ( TextBox ) tableLayoutPanel_Packages.GetControlFromPosition( 0, packageRow ); // Code
                textBox.Text = currentPackage.Code;

                textBox = ( TextBox ) tableLayoutPanel_Packages.GetControlFromPosition( 1, packageRow ); // Price
                textBox.Text = Utility.CentsToDollarsText( currentPackage.Price );

                textBox = ( TextBox ) tableLayoutPanel_Packages.GetControlFromPosition( 2, packageRow ); // Description
                textBox.Text = currentPackage.Description;
            }

            // Clears activePackageRowIndex to -1 as a side effect.
            changeRowEditableStatus( selectedPackageRowIndex, false );

            // A new row was never inserted into the database, so it is only taken out of the
            // table.
            if ( currentMode == dialogMode.AddingPackage )
                removePackageRow( activePackageRowIndex );

            currentMode = dialogMode.Neutral;
        }


        //=========================================================================
        private void packageCell_Click( object sender, EventArgs e )
        {
            // Clicks cannot move the selection while a row is open for editing.
            if ( activePackageRowIndex != -1 ) return;
            int row = tableLayoutPanel_Packages.GetRow( ( Control ) sender );
            changeSelectedPackageRow( row );
            // Edit and Delete are enabled only here, once a row has been picked.
            button_EditPackage.Enabled =
            button_DeletePackage.Enabled = true;
        }


        //-------------------------------------------------------------------------
        private void tableLayoutPanel_Packages_Click( object sender, EventArgs e )
        {
            // Treat a mouse click anywhere within a package's  vertical range to 
            // select that package description textbox.

            int clickLocationY = ( ( MouseEventArgs ) e ).Y;
            // A click between boxes lands on the table itself. Its Y is matched against each row's
            // description box, from 3 pixels above its top to 2 pixels below its bottom, so the
            // cell margins count too. For example, a box at Y 35 that is 26 tall covers clicks
            // from 32 to 63.
            for ( int row = 0; row < tableLayoutPanel_Packages.RowCount; row++ )
            {
                TextBox descriptionTextBox = ( TextBox ) tableLayoutPanel_Packages
                    .GetControlFromPosition( 2, row );
                int boxLocationY = descriptionTextBox.Location.Y;
                if ( clickLocationY >= boxLocationY - 3 &&
                    clickLocationY <= boxLocationY + descriptionTextBox.Height + 2 )
                {
                    // The description box is passed as sender so packageCell_Click can find its
                    // row with GetRow.
                    packageCell_Click( descriptionTextBox, e );
                    return;
                }
            }

        }


        //=========================================================================
        private void panel_Outside_Click( object sender, EventArgs e )
        {
            // Wired to panel_Middle. Clicking empty space below the rows clears the selection and
            // returns any editable row to read-only.
            changeSelectedPackageRow( -1 );
        }



        //=========================================================================
        private void panel_Outside_SizeChanged( object sender, EventArgs e )
        {
            // Wired to panel_Middle's SizeChanged. The panel is anchored on all sides, so resizing
            // the form can change its width and trigger a refit.
            adjustDialogLayout();
            outsidePanelSizeSave = panel_Middle.Size;
        }


        //=========================================================================
        private void textBox_TextChanged( object sender, EventArgs e )
        {
            // A description that wraps to a new line changes its height, so the panel height and
            // scroll bar are rechecked.
            if ( adjustTextBoxHeight( ( TextBox ) sender ) )
                adjustDialogLayout();
        }


        //=========================================================================
        private void button_Cancel_ClickAll( object sender, EventArgs e )
        {
            // This method is invoked when the user clicks on the Cancel button;
            // the dialog result value is set in the designer.
        }


        //=========================================================================
        private void button_SaveAll_Click( object sender, EventArgs e )
        {
            ZenriLorForm.Self.beforeListBoxComplete[ 3 ] = true; // Some packages were updated.
            // Committing before Close means FormClosing finds no open transaction and closes
            // without asking.
            if ( PicSureDatabase.IsTransactionOpen ) PicSureDatabase.CommitTransaction();
            Close();
        }


        //=========================================================================
        private void maintainPackagesDialog_FormClosing(
            object sender,
            FormClosingEventArgs e )
        {
            // Every close path arrives here, including Cancel All, whose DialogResult closes the
            // form. An open transaction means nothing was saved.
            if ( PicSureDatabase.IsTransactionOpen )
            {
                // Cancelling the transaction discards the dialog's database changes; if the user
                // answers No, the close is stopped.
                if ( discardAnyChanges() )
                    PicSureDatabase.CancelTransaction();
                else
                    e.Cancel = true; // User cancelled; abort closing.
            }
        }


        //=========================================================================
        private void addUserPromptToComboBox()
        {
            // The prompt is added only when nothing is selected, so it never sits beside a real
            // selection.
            if ( comboBox_PackageSets.SelectedIndex == -1 )
            {
                // The index is stored before selecting, so SelectedIndexChanged recognizes the
                // prompt and returns early.
                promptDropDownIndex = comboBox_PackageSets.Items.Add( promptSelectSetText );
                comboBox_PackageSets.SelectedIndex = promptDropDownIndex;
            }
        }


        //=========================================================================
        private void removeUserPromptFromComboBox()
        {
            // -1 means the prompt is already gone, so this can safely run twice, for example on
            // DropDown and then again on save.
            if ( promptDropDownIndex != -1 )
            {
                comboBox_PackageSets.Items.RemoveAt( promptDropDownIndex );
                promptDropDownIndex = -1;
            }
        }


        //=========================================================================
        private int addPackageRow( SetPackage package )
        {
            // Configures Textbox parameters before ADDING the row.
            // (Then performs dialog/row updates.)

            tableLayoutPanel_Packages.RowStyles.Add( new RowStyle( SizeType.AutoSize ) );
            // Post-increment: the new row index is the old count, and RowCount grows by one.
            int row = tableLayoutPanel_Packages.RowCount++;
            int colPos = 0;

            // Each box starts read-only and borderless, with Control as its back color. The Tag
            // holds the boxed package key and the casing forces upper case, so codes compare
            // consistently.
            TextBox codeTextBox = new TextBox()
            {
                Text = package.Code,
                Width = columnWidths[ 0 ],
                ReadOnly = true,
                Tag = package.PackageKey,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control,
                CharacterCasing = CharacterCasing.Upper
            };
            codeTextBox.Click += new EventHandler( packageCell_Click );
            tableLayoutPanel_Packages.Controls.Add( codeTextBox, colPos++, row );

            // Price is stored in cents and shown as dollar text.
            String priceDollarsText = Utility.CentsToDollarsText( package.Price );
            TextBox priceTextBox = new TextBox()
            {
                Text = priceDollarsText,
                Width = columnWidths[ 1 ],
                ReadOnly = true,
                TextAlign = HorizontalAlignment.Right,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control
            };
            priceTextBox.Click += new EventHandler( packageCell_Click );
            tableLayoutPanel_Packages.Controls.Add( priceTextBox, colPos++, row );

            TextBox descTextBox = new TextBox()
            {
                Text = package.Description,
                Width = columnWidths[ 2 ],
                ReadOnly = true,
                Multiline = true,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control
            };
            // Sized from its text before it enters the table, so the AutoSize row gets the right
            // height.
            adjustTextBoxHeight( descTextBox );
            descTextBox.Click += new EventHandler( packageCell_Click );
            // Wired so that typing more lines later grows the box.
            descTextBox.TextChanged += new EventHandler( textBox_TextChanged );
            tableLayoutPanel_Packages.Controls.Add( descTextBox, colPos++, row );

            return row;

        }


        //=========================================================================
        private void removePackageRow( int rowIndex )
        {
            // Removes the packageRow from the packages list.
            // Must remove TextBox controls before removing the RowStyle object.

            for ( int row = selectedPackageRowIndex; row < tableLayoutPanel_Packages.RowCount; row++ )
            {
                // Working down from the removed row, that row's controls are removed and each
                // later row's controls are re-added one row higher. For example, deleting row 1 of
                // 4 moves rows 2 and 3 to rows 1 and 2.
                for ( int col = 0; col < tableLayoutPanel_Packages.ColumnCount; col++ )
                {
                    Control ctrl = tableLayoutPanel_Packages.GetControlFromPosition( col, row );
                    if ( row == selectedPackageRowIndex )
                        tableLayoutPanel_Packages.Controls.Remove( ctrl );
                    else
                        tableLayoutPanel_Packages.Controls.Add( ctrl, col, row - 1 );
                }
            }
            tableLayoutPanel_Packages.RowStyles.RemoveAt( selectedPackageRowIndex );
            // Leaves RowCount at one less than before, matching the rows left in the table.
            tableLayoutPanel_Packages.RowCount--;
        }


        //=========================================================================
        private void changeDialogMode( dialogMode newMode )
        {
            // Only Neutral may be entered from any mode; the other modes require leaving Neutral
            // first. The assert checks this in debug builds.
            if ( newMode != dialogMode.Neutral )
                Debug.Assert( currentMode == dialogMode.Neutral, "Program logic error." );

            // The prompt entry does not count as a selected set.
            bool packageSetSelected = comboBox_PackageSets.SelectedIndex != -1 &&
                comboBox_PackageSets.SelectedIndex != promptDropDownIndex;

            bool packageRowsAvailable = tableLayoutPanel_Packages.RowCount > 0;

            switch ( newMode )
            {
                case dialogMode.Neutral:
                    // Set commands and Save All become available; every save, cancel and package
                    // edit control is switched off.
                    comboBox_PackageSets.Enabled =
                    button_AddPackageSet.Enabled =
                    button_SaveAll.Enabled = true;

                    button_SavePackageSet.Enabled =
                    button_CancelPackageSet.Enabled =
                    textBox_PackageSetDescription.Enabled =
                    checkBox_IsDefaultSet.Enabled =
                    button_EditPackage.Enabled =
                    button_DeletePackage.Enabled =
                    button_SavePackage.Enabled =
                    button_CancelPackage.Enabled = false;

                    // Set Edit, set Delete and package Add need a real set to act on.
                    button_EditPackageSet.Enabled =
                    button_DeletePackageSet.Enabled =
                    button_AddPackage.Enabled = packageSetSelected;

                    // Returns the combo to pick-only after the Simple style used for typing a
                    // name.
                    comboBox_PackageSets.DropDownStyle = ComboBoxStyle.DropDownList;
                    addUserPromptToComboBox();
                    if ( !packageSetSelected )
                    {
                        textBox_PackageSetDescription.Clear();
                        checkBox_IsDefaultSet.Checked = false;
                        clearAllPackages();
                    }
                    // Clears the highlight and makes any editable row read-only.
                    changeSelectedPackageRow( -1 );
                    comboBox_PackageSets.Focus();
                    break;

                case dialogMode.AddingPackageSet:
                    // Saved before the selection is cleared, so that Cancel can restore it.
                    previousSetIndex = comboBox_PackageSets.SelectedIndex;
                    // The Simple style lets the user type the new name into the combo.
                    comboBox_PackageSets.DropDownStyle = ComboBoxStyle.Simple;
                    // Raises SelectedIndexChanged, which returns early for -1.
                    comboBox_PackageSets.SelectedIndex = -1;
                    comboBox_PackageSets.Text = promptEnterNameText;
                    textBox_PackageSetDescription.Clear();
                    button_AddPackageSet.Enabled =
                    button_EditPackageSet.Enabled =
                    button_DeletePackageSet.Enabled =
                    button_AddPackage.Enabled = false;
                    comboBox_PackageSets.Enabled =
                    button_SavePackageSet.Enabled =
                    button_CancelPackageSet.Enabled =
                    textBox_PackageSetDescription.Enabled =
                    checkBox_IsDefaultSet.Enabled = true;
                    // A new set has no packages, so the table is emptied.
                    clearAllPackages();
                    comboBox_PackageSets.Focus();
                    break;

                case dialogMode.EditingPackageSet:
                    previousSetIndex = comboBox_PackageSets.SelectedIndex;
                    // The combo is disabled here and then enabled in the next group, so it ends up
                    // enabled for typing the new name.
                    comboBox_PackageSets.Enabled =
                    button_AddPackageSet.Enabled =
                    button_EditPackageSet.Enabled =
                    button_DeletePackageSet.Enabled =
                    button_AddPackage.Enabled = false;
                    button_SavePackageSet.Enabled =
                    button_CancelPackageSet.Enabled =
                    comboBox_PackageSets.Enabled =
                    textBox_PackageSetDescription.Enabled =
                    checkBox_IsDefaultSet.Enabled = true;
                    comboBox_PackageSets.DropDownStyle = ComboBoxStyle.Simple;
                    break;

                case dialogMode.AddingPackage:
                case dialogMode.EditingPackage:
                    // Package Save and Cancel are the only package actions left enabled, so only
                    // one row is open at a time. Save All is off until the edit is finished.
                    button_AddPackageSet.Enabled =
                    button_EditPackageSet.Enabled =
                    button_DeletePackageSet.Enabled =
                    button_AddPackage.Enabled =
                    button_EditPackage.Enabled =
                    button_DeletePackage.Enabled =
                    button_SaveAll.Enabled = false;
                    button_SavePackage.Enabled =
                    button_CancelPackage.Enabled = true;
                    break;
            }

            // Stored last, so the assert above compares against the mode being left.
            _currentMode = newMode;
        }


        //=========================================================================
        private void clearAllPackages()
        {
            // Controls, row styles and the count are all reset, so the next row added becomes row
            // 0.
            tableLayoutPanel_Packages.Controls.Clear();
            tableLayoutPanel_Packages.RowStyles.Clear();
            tableLayoutPanel_Packages.RowCount = 0;

        }


        //=========================================================================
        private void changeSelectedPackageRow( int newSelectedPackageRow )
        {
            // Reselecting the current row changes nothing, not even an editable row's status.
            if ( newSelectedPackageRow == selectedPackageRowIndex ) return;
            // Leaving a row that is open for editing makes it read-only first.
            if ( activePackageRowIndex != -1 )
                changeRowEditableStatus( activePackageRowIndex, false );

            // Row colors mark the selection: the previous row goes back to Control, and the new
            // one gets ControlLightLight.
            foreach ( Control ctrl in tableLayoutPanel_Packages.Controls )
            {
                int row = tableLayoutPanel_Packages.GetRow( ctrl );
                if ( row == selectedPackageRowIndex && selectedPackageRowIndex != -1 )
                    ctrl.BackColor = SystemColors.Control; // Deselect previous selection (if any)
                if ( row == newSelectedPackageRow && newSelectedPackageRow != -1 )
                    ctrl.BackColor = SystemColors.ControlLightLight; // Select new selection (if any)
            }
            selectedPackageRowIndex = newSelectedPackageRow;
        }


        //=========================================================================
        private void adjustDialogLayout()
        {
            // Prevent recursive re-entry or nested execution; a layout request
            // made while this method is executing is ignored.
            if ( layoutInProgress )
                logEvent( "Layout skipped. Previous layout still active." );
            else
            {
                // The flag is set before any resizing, because resizing can raise SizeChanged or
                // TextChanged events that call back into this method.
                layoutInProgress = true;

                this.SuspendLayout();

                Debug.Assert( panel_Middle.Width == lastOutsideWidth );
                // The width changed since the last pass, so the inside panel and the descriptions
                // are refitted to it.
                if ( panel_Middle.Width != lastOutsideWidth )
                {
                    lastOutsideWidth = panel_Middle.Width;
                    adjustInsidePanelWidth();
                    adjustDescriptionWidths();
                }

                // The table grows and shrinks with its rows. Copying its height into panel_Inside
                // lets panel_Middle's AutoScroll decide whether a vertical scroll bar is needed.
                if ( tableLayoutPanel_Packages.Height != lastTableHeight )
                {
                    lastTableHeight = tableLayoutPanel_Packages.Height;
                    panel_Inside.Height = tableLayoutPanel_Packages.Height;
                }

                // Runs after the height update, because that update is what can make the scroll
                // bar appear or disappear, and the bar takes width away from the content.
                if ( panel_Middle.VerticalScroll.Visible != scrollBarVisible )
                {
                    scrollBarVisible = panel_Middle.VerticalScroll.Visible;
                    adjustInsidePanelWidth();
                    adjustDescriptionWidths();
                }

                panel_Middle.Refresh();
                this.ResumeLayout();

                // Layout resumes before PerformLayout runs, so the size changes above are applied
                // together.
                this.PerformLayout();

                layoutInProgress = false;
            }
        }


        //=========================================================================
        private void adjustInsidePanelWidth()
        {
            // 2 pixels are left for the border, and 17 more when the vertical bar is shown. For
            // example, a width of 346 gives 344, or 327 with the bar; the result is never below 0.
            int insideWidth = panel_Middle.Width - 2;
            if ( scrollBarVisible ) insideWidth -= 17;
            if ( insideWidth < 0 ) insideWidth = 0;
            panel_Inside.Width = insideWidth;
            // The message records when the panel does not take the width it was given.
            if ( panel_Inside.Width != insideWidth )
                eventLog.Add( $"Inside panel width failed ({panel_Inside.Width})!" );
        }


        //=========================================================================
        private void adjustDescriptionWidths()
        {
            // Sets the package description textbox widths according to the 
            // current size of the dialog's inside panel. In order to accommodate
            // the (possible) vertical scroll bar a portion of the description
            // column is reserved for the VSB.

            if ( tableLayoutPanel_Packages.RowCount == 0 ) return;

            // Calc the total available width.
            int width = 0;
            // The width is computed once, from the first description box: inside width minus the
            // box's X minus its 3-pixel margin. For example, 344 - 91 - 3 = 250; every description
            // box then gets that width.
            for ( int c = 0; c < tableLayoutPanel_Packages.Controls.Count; c++ )
            {
                TextBox textBox = ( TextBox ) tableLayoutPanel_Packages.Controls[ c ];
                if ( tableLayoutPanel_Packages.GetColumn( textBox ) == 2 )
                {
                    if ( width == 0 )
                    {
                        width = panel_Inside.Width - textBox.Location.X - 3;
                        // Stored so that rows added later get the same width.
                        columnWidths[ 2 ] = width;
                    }
                    // MaximumSize is widened too, since the designer caps description widths and
                    // would otherwise clamp the new value; the height cap is kept.
                    textBox.MaximumSize = new Size( width, textBox.MaximumSize.Height );
                    textBox.Width = width;
                    // A new width changes the wrapping, so the height is recalculated.
                    adjustTextBoxHeight( textBox );
                }
            }
        }


        //=========================================================================
        private void adjustAllTextBoxHeights()
        {
            // Adjust the height of all multiline, package description textboxes.
            // Takes into account the possible need to scroll vertically to display
            // the full contents of those textboxes.

            if ( tableLayoutPanel_Packages.RowCount == 0 ) return;
            // Only column 2 holds the multiline description boxes.
            for ( int c = 0; c < tableLayoutPanel_Packages.Controls.Count; c++ )
            {
                TextBox textBox = ( TextBox ) tableLayoutPanel_Packages.Controls[ c ];
                if ( tableLayoutPanel_Packages.GetColumn( textBox ) == 2 )
                    adjustTextBoxHeight( textBox );
            }
        }


        //=========================================================================
        private Boolean adjustTextBoxHeight( TextBox textBox )
        {
            // Takes the Y of the last character, the top of the last text line; an empty box uses
            // 2. Adding the font height gives the bottom of the text. For example, with a font
            // height of 13 and three lines, 26 + 13 = 39.
            int textboxBottom = string.IsNullOrEmpty( textBox.Text ) ? 2 : 
                textBox.GetPositionFromCharIndex( textBox.Text.Length - 1 ).Y;
            int textHeight = textboxBottom + textBox.Font.Height;
            // An editable box gets 7 more pixels for the caret, and a multiline one a further line
            // to type into. In the example above, the height becomes 39 + 7 + 13 = 59.
            if ( !textBox.ReadOnly)
            {
                textHeight += 7; // For caret/cursor.
                if ( textBox.Multiline ) textHeight += textBox.Font.Height;
            }
            Boolean textBoxChanged = textBox.Height != textHeight; // Required to set scrollbars.
            if ( textBoxChanged ) textBox.Height = textHeight;
            // The result tells the caller whether a relayout is needed.
            return textBoxChanged;
        }


        //=========================================================================
        private void changeRowEditableStatus( int row, Boolean isEditable )
        {
            // Once a row is editable, no other rows can be selected or edited until
            // this selected row is restored to readonly state.

            if ( row == -1 ) return;

            // Every control in the given row is switched. Editable boxes get a border and extra
            // caret room in their height.
            foreach ( Control ctrl in tableLayoutPanel_Packages.Controls )
            {
                TableLayoutPanelCellPosition cpos = tableLayoutPanel_Packages.GetCellPosition( ctrl );
                if ( cpos.Row == row ) // Control is in row to be modified.
                {
                    if ( ctrl is TextBox textBox )
                    {
                        // Finding a box already in the requested state stops the loop, leaving
                        // activePackageRowIndex unchanged.
                        if ( textBox.ReadOnly != isEditable ) return; // Error; no state change.
                        textBox.ReadOnly = !isEditable;
                        textBox.BorderStyle = isEditable ? BorderStyle.FixedSingle : BorderStyle.None;
                        adjustTextBoxHeight( textBox );
                        // Focus goes to the code box, the first field the user fills in.
                        if ( isEditable && cpos.Column == 0 ) textBox.Focus();
                    }
                }
            }
            // Marks the row as active when it becomes editable and clears the mark when it goes
            // read-only.
            activePackageRowIndex = isEditable ? row : -1;
        }



        //=========================================================================
        private void scrollPackageRowIntoView( int rowIndex )
        {
            // Typically used following the addition of a new row to the end of the 
            // package list. This method ensures that the specified row is visible
            // within the dialog's vertically scrolling panel.

            if ( rowIndex == -1 ) return;
            // The description box is used because it sets the row's height.
            Control textbox = tableLayoutPanel_Packages.GetControlFromPosition( 2, rowIndex );  // Info column/textbox.
            // Adds the offsets of the table and of panel_Inside to get the row's top inside
            // panel_Middle.
            int controlTop = ( textbox.Top + tableLayoutPanel_Packages.Top + panel_Inside.Top );
            // A temporary child of panel_Middle, placed at the row's position and height, gives
            // ScrollControlIntoView a target. The using block disposes it once the scroll is done.
            using ( Control control = new Control()
            {
                Parent = panel_Middle,
                Top = controlTop,
                Height = textbox.Height
            } )
                panel_Middle.ScrollControlIntoView( control );

        }


        //=========================================================================
        private Boolean isDuplicatePackageCode( String code )
        {
            // Use case-insensitive comparisons.

            code = code.ToLower();
            // The row being saved is skipped so it does not match itself.
            for ( int row = 0; row < tableLayoutPanel_Packages.RowCount; row++ )
            {
                if ( row == activePackageRowIndex ) continue;
                TextBox textBox = ( TextBox ) tableLayoutPanel_Packages.GetControlFromPosition( 0, row );
                if ( textBox.Text.ToLower().Equals( code ) ) return true;
            }
            return false;
        }


        //=========================================================================
        private Boolean isAllAlphabetic( String code )
        {
            // Char.IsLetter accepts any Unicode letter, not only A to Z.
            return !code.ToCharArray().Any( _char => !Char.IsLetter( _char ) );
        }


        //=========================================================================
        private Boolean isAmbiguousPackageCode( String code )
        {
            // Ensure that a new package code won't create ambiguious match when
            // packages are entered via text code strings concatenated.

            code = code.ToUpper();
            // others holds every code except the selected row's; while adding or editing, the
            // selected row is the one being saved. selfExists records whether the code already
            // appears in the table.
            var others = new List<string>();
            bool selfExists = false;
            for ( int row = 0; row < tableLayoutPanel_Packages.RowCount; row++ )
            {
                TextBox textBox = ( TextBox ) tableLayoutPanel_Packages.GetControlFromPosition( 0, row );
                String testCode = textBox.Text.ToUpper();
                if ( testCode == code ) selfExists = true;
                if ( row != selectedPackageRowIndex ) others.Add( testCode );
            }
            foreach ( var other in others )
            {
                // A code that begins with another code is ambiguous if the rest is empty or is
                // itself ambiguous. For example, with A and B present, AB leaves B, which matches
                // B exactly, so AB could mean A followed by B.
                if ( code.StartsWith( other ) )
                {
                    // Recursion ends because each remainder is shorter than the code it came from.
                    String remainder = code.Substring( other.Length ); // empty if exact match.
                    if ( remainder.Length == 0 || isAmbiguousPackageCode( remainder ) ) return true;
                }
            }
            // The reverse direction applies only once the code is present in the table: any longer
            // code that contains it is checked for a spelling out of the other codes.
            if ( !selfExists ) return false;
            // For example, adding A when AB and B exist: AB contains A, and AB splits into the
            // part A plus the remainder B, which is ambiguous on its own, so A is rejected.
            foreach ( var other in others )
            {
                if ( other.Contains( code ) ) // The 'other' code is longer and contains 'code'.
                {
                    // Ambiguous when it can be spelled out of the other codes, 'code' among them.
                    if ( others.Append( code ).Any( part => part != other && other.StartsWith( part )
                        && ( other.Substring( part.Length ) == code || isAmbiguousPackageCode( other.Substring( part.Length ) ) ) ) ) return true;
                }
            }
            return false;
        }


        //=========================================================================
        private Boolean discardAnyChanges()
        {
            // With no changes, the caller closes without asking.
            if ( !anythingChanged ) return true;
            DialogResult result = MessageBox.Show(
                "This will discard all changes made since opening this dialog!\n"
                + "Is that what you want?",
                "",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question );
            // Only a Yes answer lets the caller cancel the transaction.
            return ( result == DialogResult.Yes );
        }


        //=========================================================================
        private void logEvent( String eventDescription )
        {
        }


        //=========================================================================
        private void button_TEST_Click( object sender, EventArgs e )
        {
            // Builds a message listing each description box's row and width.
            String message = "Description widths:";
            foreach ( Control ctrl in tableLayoutPanel_Packages.Controls )
            {
                TableLayoutPanelCellPosition cell = tableLayoutPanel_Packages.GetCellPosition( ctrl );
                // Only column 2 holds description boxes.
                if ( cell.Column == 2 )
                {
                    message += $"\n   Row {cell.Row}: width {ctrl.Width}";
                }
            }
            MessageBox.Show( message );
        }
    }
}
