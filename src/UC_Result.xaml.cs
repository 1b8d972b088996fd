/*
 * Shows the latest read result and keeps running OK and NG counts. Outside code stores the
 * verification, grade, decoded text, the four read-area strings, judgement and product name
 * through the setters, then calls SetResults, which copies them to the controls and colours each
 * one. The colours are black for "-", blue for a pass and red for a fail. The area captions come
 * from MainWindow and are set both at construction and when the control loads. Clear resets the
 * counters after a confirmation.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Media;

namespace ViT
{
	/// <summary>
	/// UC_Result.xaml の相互作用ロジック
	/// </summary>
	public partial class UC_Result : UserControl
	{
		private MainWindow m_main;
		private string m_verification;
		private string m_Valuation;
		private string m_decoded;
		private string m_ReadArea1;
        private string m_ReadArea2;
        private string m_ReadArea3;
        private string m_ReadArea4;
		private int m_sumOK;
		private int m_sumNG;
        private int m_sumAll;
		private string m_judge = "";
        private string m_productName = "-";

		public UC_Result( MainWindow main )
		{
			InitializeComponent();
			this.m_main = main;
			this.SetViewNames(  );

			// The counters are still at their default of 0 here, so all three labels start at
			// zero.
			this.lblSumAll.Content = m_sumAll;
			this.lblSumOK.Content = m_sumOK;
			this.lblSumNG.Content = m_sumNG;
		}

        private void SetViewNames()
        {
            this.lblReadArea1.Content = m_main.GetSetREADAREA1;
            this.lblReadArea2.Content = m_main.GetSetREADAREA2;
            this.lblReadArea3.Content = m_main.GetSetREADAREA3;
            this.lblReadArea4.Content = m_main.GetSetREADAREA4;
        }

		public string SetVerification
		{
			get { return this.m_verification; }
			set { this.m_verification = value; }
		}

		public string SetValuation
		{
			set { this.m_Valuation = value; }
		}

		public string SetDecoded
		{
			set { this.m_decoded = value; }
		}

        public string SetReadArea1
		{
			set { this.m_ReadArea1 = value; }
		}

        public string SetReadArea2
        {
            set { this.m_ReadArea2 = value; }
        }

        public string SetReadArea3
        {
            set { this.m_ReadArea3 = value; }
        }

        public string SetReadArea4
        {
            set { this.m_ReadArea4 = value; }
        }

		public string GetSetJudge
		{
			set { this.m_judge = value; }
			get { return this.m_judge; }
		}

		public int GetSetSumOK
		{
			set { this.m_sumOK = value; }
			get { return this.m_sumOK; }
		}

		public int GetSetSumNG
		{
			set { this.m_sumNG = value; }
			get { return this.m_sumNG; }
		}

        public int GetSetSumAll
        {
            set { this.m_sumAll = value; }
            get { return this.m_sumAll; }
        }

		public void SetResults(  )
		{
			// The preset and verification-type arrays are read at positions 0 to 3, one per read
			// area, and MyDraw.CheckVerification picks one of the three brushes for each area's
			// text.
			string[] preset = this.m_main.GetUC.GetUCPreset.GetPreset;
			int[]    veriType = this.m_main.GetVeriType;
			SolidColorBrush blue = new SolidColorBrush( Colors.Blue );
			SolidColorBrush red = new SolidColorBrush( Colors.Red );
            SolidColorBrush black = new SolidColorBrush(Colors.Black);

			this.lblVerification.Content = this.m_verification;
			this.txtReadArea1.Foreground = MyDraw.CheckVerification( preset[0], veriType[0], m_ReadArea1, m_decoded, blue, red, black );
			this.txtReadArea2.Foreground = MyDraw.CheckVerification( preset[1], veriType[1], m_ReadArea2, m_decoded, blue, red, black );
			this.txtReadArea3.Foreground = MyDraw.CheckVerification( preset[2], veriType[2], m_ReadArea3, m_decoded, blue, red, black );
			this.txtReadArea4.Foreground = MyDraw.CheckVerification( preset[3], veriType[3], m_ReadArea4, m_decoded, blue, red, black );
            

            // Only "OK" is blue; every other value except "-" is red, including null.
            if (m_verification == "-")
            {
                this.lblVerification.Foreground = black;

            }
            else if (m_verification == "OK")
            {
                this.lblVerification.Foreground = blue;
            }
            else
            {
                this.lblVerification.Foreground = red;
            }


			this.lblEvaluation.Content = this.m_Valuation;
            // The grade letter is turned into a number and compared with MainWindow's threshold.
            // For example, with a threshold of 3, "B" gives 3 and is blue, while "C" gives 2 and
            // is red.
            if (m_Valuation == "-")
            {
                lblEvaluation.Foreground = black;
            }
            else if (ValuationToNumber(m_Valuation) >= m_main.GetValuation)
            {
                lblEvaluation.Foreground = blue;
            }
            else
            {
                lblEvaluation.Foreground = red;
            }
            
			// With no decoded text the box is disabled rather than left showing an empty field.
			if( this.m_decoded == null )
			{
                this.txtDecoded.IsEnabled = false;
            }
            else
            {
                this.txtDecoded.IsEnabled = true;
            }
            
			// Only "NG" is red here, so the default empty judgement shows in blue.
			if( this.m_judge == "-" )
            {
                this.lblJudge.Foreground = black;
            }
			else if( this.m_judge == "NG" )
            {
                this.lblJudge.Foreground = red;
            }
			else
            {
                this.lblJudge.Foreground = blue;
            }

            if (this.m_productName == "-")
            {
                this.lblProductName.Foreground = black;
            }
            else if (this.m_productName == "該当無し")
            {
                this.lblProductName.Foreground = red;
            }
            else
            {
                this.lblProductName.Foreground = blue;
            }

            this.txtDecoded.Text = this.m_decoded;
            this.txtReadArea1.Text = this.m_ReadArea1;
            this.txtReadArea2.Text = this.m_ReadArea2;
            this.txtReadArea3.Text = this.m_ReadArea3;
            this.txtReadArea4.Text = this.m_ReadArea4;
            this.lblJudge.Content = this.m_judge;
            this.lblSumOK.Content = this.m_sumOK;
			this.lblSumNG.Content = this.m_sumNG;
			// The total shown is recomputed from OK plus NG rather than taken from m_sumAll.
			this.lblSumAll.Content = ( m_sumOK + m_sumNG );
            this.lblProductName.Content = this.m_productName;
		}

		public string GetSetProductName
		{
			set { this.m_productName = value; }
		}

		/// <summary>
		/// Maps A to F onto 4 down to 0. Any other string also returns 0, so it ranks the same as
		/// "F".
		/// </summary>
		private static int ValuationToNumber( string valuation )
		{
			switch( valuation )
			{
				case "A":
					return 4;
				case "B":
					return 3;
				case "C":
					return 2;
				case "D":
					return 1;
				case "F":
					return 0;
			}
			return 0;
		}

		private void btnClear_Click( object sender, RoutedEventArgs e )
		{
			// The second button, No, is the default, so pressing Enter on the prompt keeps the
			// counts.
			System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(
												"一度クリアすると元に戻せません。クリアしてもよろしいですか？",
												"確認",
												System.Windows.Forms.MessageBoxButtons.YesNo,
												System.Windows.Forms.MessageBoxIcon.Warning,
												System.Windows.Forms.MessageBoxDefaultButton.Button2 );

			if( result == System.Windows.Forms.DialogResult.Yes )
			{
				// Only the OK and NG fields and the three labels are reset; the next SetResults
				// shows their sum as the total.
				m_sumOK = 0;
				m_sumNG = 0;
                this.lblSumAll.Content = "0";
				this.lblSumOK.Content = "0";
				this.lblSumNG.Content = "0";
			}
		}

		private void UserControl_Loaded( object sender, RoutedEventArgs e )
		{
			this.SetViewNames(  );
		}
	}
}
