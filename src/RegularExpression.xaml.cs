/*
 * Builds a regular expression from the dialog's choices and appends it to the result box each time
 * Add is pressed. The ticked character groups and the free "Other" text become one bracket
 * expression, or ".*" when "指定なし" is chosen. An optional repeat count from txtAdjustNum follows
 * it. After each Add the count, checkboxes and Other text are reset for the next piece. OK passes
 * the text accumulated in txtResult to MainWindow.SetRegularExpression and closes; Cancel clears
 * the text and closes without passing it on.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ViT
{
    /// <summary>
    /// RegularExpression.xaml の相互作用ロジック
    /// </summary>
    public partial class RegularExpression : Window
    {
        private double arrowWidth = 0.0;
        private double arrowHeight = 0.0;

        private MainWindow m_main;

        public RegularExpression( MainWindow main )
        {
            this.m_main = main;

            InitializeComponent();
        }

        private void btnAddition_Click( object sender, RoutedEventArgs e )
        {
            // Any backslash anywhere in the Other text rejects the whole Add: the text is wiped
            // and nothing is appended.
            if( checkOther.IsChecked == true )
            {
                foreach( var c in this.txtOther.Text )
                {
                    if( c == '\\' )
                    {
                        MessageBox.Show( "バックスラッシュは入力出来ません。", "確認", MessageBoxButton.OK, MessageBoxImage.Warning );
                        this.txtOther.Text = "";

                        return;
                    }
                }
            }

            // The "[" start is what lets the check further down spot an empty selection, because
            // with nothing ticked the string ends as "[]".
            string regularExpression = "[";
            if( NotSpecified.IsChecked == true )
            {
                // This replaces the "[" outright, so the bracket expression and its closing "]"
                // are never built in this case.
                regularExpression = ".*";
            }
            else
            {
                if( checkCapitalEnglish.IsChecked == true )
                {
                    regularExpression += "A-Z";
                }

                if( checkSmallEnglish.IsChecked == true )
                {
                    regularExpression += "a-z";
                }

                if( checkNumber.IsChecked == true )
                {
                    regularExpression += "0-9";
                }

                if( checkParenthesisLeft.IsChecked == true )
                {
                    regularExpression += @"(";
                }

                if( checkParenthesisRight.IsChecked == true )
                {
                    regularExpression += @")";
                }

                if( checkSlash.IsChecked == true )
                {
                    regularExpression += @"/";
                }

                if( checkDoller.IsChecked == true )
                {
                    regularExpression += @"$";
                }

                if( checkParcent.IsChecked == true )
                {
                    regularExpression += @"%";
                }

                if( checkOther.IsChecked == true )
                {
                    // The Other text goes inside the brackets verbatim, so each of its characters
                    // becomes one more allowed character.
                    regularExpression += this.txtOther.Text;
                }

                // The hyphen goes last, where it is a plain character and forms no range.
                if( checkHyphen.IsChecked == true )
                {
                    regularExpression += @"-";
                }
                regularExpression += "]";
            }

            // With nothing ticked nothing is appended, and the count and checkboxes are kept,
            // because the reset below is skipped.
            if( regularExpression == "[]" )
            {
                return;
            }

            // A count above 1 adds a quantifier, for example "[0-9]" with 3 becomes "[0-9]{3}". A
            // count of 1, or "指定なし", adds no quantifier.
            if( NotSpecified.IsChecked != true && Int32.Parse( txtAdjustNum.Text ) > 1 )
            {
                string addNum = "{" + this.txtAdjustNum.Text + "}";

                this.txtResult.Text += regularExpression + addNum;
            }
            else
            {
                this.txtResult.Text += regularExpression;
            }

            // Resetting to 1 means the next piece gets no quantifier unless the user enters a
            // count again.
            this.txtAdjustNum.Text = "1";

            UnCheckAll();
            txtOther.Text = "";
        }

        private void UnCheckAll()
        {
            checkCapitalEnglish.IsChecked = false;
            checkSmallEnglish.IsChecked = false;
            checkNumber.IsChecked = false;
            checkParenthesisLeft.IsChecked = false;
            checkParenthesisRight.IsChecked = false;
            checkSlash.IsChecked = false;
            checkHyphen.IsChecked = false;
            checkDoller.IsChecked = false;
            checkParcent.IsChecked = false;
            checkOther.IsChecked = false;
        }

        private void txtAdjustNum_LostFocus( object sender, RoutedEventArgs e )
        {
            // MyCheck.CheckTxtboxNum is given the bounds 1 to 50; only when it returns true is the
            // text passed again through MyCheck.CheckNumberRange with 50 as the upper limit.
            if( MyCheck.CheckTxtboxNum( txtAdjustNum, 1, 50 ) )
            {
                this.txtAdjustNum.Text = MyCheck.CheckNumberRange( txtAdjustNum.Text, Convert.ToInt32( txtAdjustNum.Text ), 50 );
            }
        }

        /// <summary>
        /// Normalises a numeric text box in place and returns false only when the box is null. An
        /// empty box becomes min first, for example "" with min 1 becomes "1". The text is then
        /// passed through the integer and range checks, and if that leaves it empty it is set back
        /// to min.
        /// </summary>
        private bool CheckTxtboxNum( TextBox mainBox, int min, int max )
        {
            if( mainBox == null )
            {
                return false;
            }

            if( mainBox.Text == "" )
            {
                mainBox.Text = min.ToString();
            }

            mainBox.Text = MyCheck.CheckStringIsInteger( mainBox.Text );
            mainBox.Text = MyCheck.CheckNumberRange( mainBox.Text, min, max );

            if( mainBox.Text == "" )
            {
                mainBox.Text = min.ToString();
            }

            return true;
        }

        private void btnClear_Click( object sender, RoutedEventArgs e )
        {
            this.txtResult.Text = "";
        }

        private void btnCansel_Click( object sender, RoutedEventArgs e )
        {
            // Clearing before closing means no expression is handed to the main window on cancel.
            this.txtResult.Text = "";
            Close( );
        }

        private void btnOK_Click( object sender, RoutedEventArgs e )
        {
            m_main.SetRegularExpression = this.txtResult.Text;
            Close( );
        }

        private void checkAll_Checked( object sender, RoutedEventArgs e )
        {
            UnCheckAll();
        }

        private void rdSpecified_Checked( object sender, RoutedEventArgs e )
        {
            // grid1 is null when this fires during InitializeComponent, before that named element
            // has been created, so the guard skips the update then.
            if( grid1 != null )
            { 
                grid1.IsEnabled = true;
                this.txtAdjustNum.IsEnabled = true;
            }
        }

        private void rdSpecified_Unchecked( object sender, RoutedEventArgs e )
        {
            grid1.IsEnabled = false;
            this.txtAdjustNum.IsEnabled = false;
        }

        private void txtOther_TextChanged( object sender, TextChangedEventArgs e )
        {
            // Keeps checkOther in step with the text, so clearing txtOther after an Add or after a
            // rejected backslash also unticks it.
            if( this.txtOther.Text.Length > 0 )
            {
                this.checkOther.IsChecked = true;
            }
            else
            {
                this.checkOther.IsChecked = false;
            }
        }
    }
}
