/*
 * Lets the user pick one of four read areas (1 to 4) and draw its rectangle on the shared
 * UC_Image. Each area's rectangle is saved into the startup parameter array as OCR settings. The
 * rectangle just drawn is saved when another area is picked or when Next is pressed. Next hides
 * the area frames, hands the parameters back to UC_Startup and moves the wizard to position 4. The
 * parameter array is fetched from UC_Startup when the control loads, so the handlers depend on
 * Loaded having run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViT
{
    /// <summary>
    /// UC_Step3.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Step3 : UserControl
    {
        private MainWindow m_main;
        private UC_Startup m_ucStartup;

        /// <summary>
        /// Indexed by area number 1 to 4, so slot 0 is never set. UC_Image keeps six flags, the last
        /// for its pen frame.
        /// </summary>
        private bool[] m_isAreasVisibilty = new bool[ 6 ];

        private int m_DrawNum = 0;

        public string[] m_startupParams; 

        public UC_Step3( MainWindow main, UC_Startup startup )
        {
            m_main = main;
            this.m_ucStartup = startup;

            InitializeComponent( );
        }

        /// <summary>
        /// Saves the area being drawn before switching, then gives UC_Image a fresh pair of zero
        /// points so the new area starts undrawn. The visibility flags accumulate, so frames
        /// already drawn stay shown.
        /// </summary>
        private void DrawReadArea( int index )
        {
            if( m_DrawNum != 0 )
            {
                SetReadArea( m_DrawNum );
            }

            this.m_DrawNum = index;

            m_main.GetUC.GetUCImage.GetSetReadArea = new Point[2];
            
            m_isAreasVisibilty[ index ] = true;
            m_main.GetUC.GetUCImage.SetDrawReadAreaIndex = index;
            m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = this.m_isAreasVisibilty;
            m_main.GetUC.GetUCImage.GetSetDrawRect = true;
        }

        /// <summary>
        /// A zero point means a corner has not been drawn yet, so an area is saved only once both
        /// corners are set. Area n writes slot n and slot n+5; for example, area 2 with corners
        /// (10,20) and (110,60) sets slot 2 to "OCRENA=2,1" and slot 7 to "OCRAREA=2,10,20,110,60".
        /// </summary>
        private void SetReadArea( int index )
        {
            /// フォーカスが変わる時（ボタンが押された時でruleを図面に描いたとき以外）は指定範囲を読み取る
            if( m_main.GetUC.GetUCImage.GetSetReadArea[ 0 ] != new Point() 
                && m_main.GetUC.GetUCImage.GetSetReadArea[ 1 ] != new Point() )
            {
                Point[] rectParams = m_main.GetUC.GetUCImage.GetSetReadArea;

                m_startupParams[ index ]   = "OCRENA=" + index + "," + "1";
                m_startupParams[ index+5 ] = "OCRAREA=" + index + "," + rectParams[0].X + "," + rectParams[0].Y + "," + rectParams[1].X + "," + rectParams[1].Y;
            }

        }

        private void btnReadArea1_Click( object sender, RoutedEventArgs e )
        {
            DrawReadArea( 1 );
        }

        private void btnReadArea2_Click( object sender, RoutedEventArgs e )
        {
            DrawReadArea( 2 );
        }

        private void btnReadArea3_Click( object sender, RoutedEventArgs e )
        {
            DrawReadArea( 3 );
        }

        private void btnReadArea4_Click( object sender, RoutedEventArgs e )
        {
            DrawReadArea( 4 );
        }

        private void imgPre_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
        {
            this.m_ucStartup.SetContents( 2 );
        }

        private void imgNext_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
        {
            if( m_DrawNum != 0 )
            {
                SetReadArea( m_DrawNum );
            }

            // This clears slots 0 to 4 and leaves slot 5, the pen-frame flag, as it was.
            Array.Clear( m_isAreasVisibilty, 0, 5 );
            m_main.GetUC.GetUCImage.SetIsReadAreaVisibilty = this.m_isAreasVisibilty;
            m_ucStartup.GetSetStartupParams = this.m_startupParams;
            m_ucStartup.SetContents( 4 );
        }

        private void UserControl_Loaded( object sender, RoutedEventArgs e )
        {
            this.m_startupParams = m_ucStartup.GetSetStartupParams;
        }
    }
}
