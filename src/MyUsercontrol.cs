/*
 * Two holder classes each build a fixed set of WPF user controls once, in their constructors, and
 * return those same instances through read-only properties. MyUserControls creates thirteen page
 * controls, each given the MainWindow. MySubUserControls creates the startup wizard's step pages,
 * each given both the MainWindow and the UC_Startup that hosts them. Because every getter returns
 * a stored field and never creates a new one, a page keeps whatever state it holds when it is
 * swapped out and later shown again.
 */
namespace ViT
{
    //==================================================
    //コンテンツへの参照
    //==================================================
    public class MyUserControls
    {
        /// <summary>
        /// Several field and property names do not match the type they hold: m_ucFile is a
        /// UC_Param, m_ucPreset is a UC_Verify and m_ucJudge is a UC_Quality. Search by type, not
        /// by field name, when tracing a page.
        /// </summary>
        private UC_OCR m_ucOCR;
        private UC_Start m_ucStart;
        private UC_Connect m_ucConnect;
        private UC_Param m_ucFile;
        private UC_Result m_ucResult;
        private UC_Verify m_ucPreset;
        private UC_Light m_ucLight;
        private UC_Terminal m_ucTerminal;
        private UC_Quality m_ucJudge;
        private UC_Output m_ucOutput;
        private UC_Image m_ucImage;
        private UC_Log m_ucLog;
        private UC_Startup m_ucStartup;

        /// <summary>
        /// Every page receives the same MainWindow reference. All thirteen are created here,
        /// whether or not they are ever shown, so each page's own constructor runs once, at the
        /// point this holder is built.
        /// </summary>
        public MyUserControls(MainWindow main)
        {
            m_ucConnect   = new UC_Connect(main);
            m_ucStart     = new UC_Start(main);
            m_ucOutput    = new UC_Output(main);
            m_ucImage     = new UC_Image(main);
            m_ucOCR       = new UC_OCR(main);
            m_ucFile      = new UC_Param(main);
            m_ucResult    = new UC_Result(main);
            m_ucPreset    = new UC_Verify(main);
            m_ucLight     = new UC_Light(main);
            m_ucTerminal  = new UC_Terminal(main);
            m_ucJudge     = new UC_Quality(main);
            m_ucLog       = new UC_Log(main);
            m_ucStartup   = new UC_Startup(main);
        }

        //外部からコントロールを利用するためのプロパティ
        public UC_Start GetUCStart
        {
            get { return m_ucStart; }
        }
        public UC_Connect GetUCConnect
        {
            get { return m_ucConnect; }
        }
        public UC_OCR GetUCOCR
        {
            get { return m_ucOCR; }
        }
        /// <summary>
        /// This returns the UC_Param instance, despite the File in its name.
        /// </summary>
        public UC_Param GetUCFile
        {
            get { return m_ucFile; }
        }
        public UC_Result GetUCResult
        {
            get { return m_ucResult; }
        }
        /// <summary>
        /// This returns the UC_Verify instance, despite the Preset in its name.
        /// </summary>
        public UC_Verify GetUCPreset
        {
            get { return m_ucPreset; }
        }
        public UC_Light GetUCLight
        {
            get { return m_ucLight; }
        }
        public UC_Terminal GetUCTerminal
        {
            get { return m_ucTerminal; }
        }
        /// <summary>
        /// This returns the UC_Quality instance, despite the Judge in its name.
        /// </summary>
        public UC_Quality GetUCJudge
        {
            get { return m_ucJudge; }
        }
        public UC_Output GetUCOutput
        {
            get { return m_ucOutput; }
        }
        public UC_Image GetUCImage
        {
            get { return m_ucImage; }
        }
        public UC_Log GetUCLog
        {
            get { return m_ucLog; }
        }
        public UC_Startup GetUCStartup
        {
            get { return m_ucStartup; }
        }
    }

    //==================================================
    //コンテンツへの参照
    //==================================================
    public class MySubUserControls
    {
        /// <summary>
        /// Each field holds the page of its own number. There is no UC_Step6 page.
        /// </summary>
        private UC_Step0 m_ucStep0;
        private UC_Step1 m_ucStep1;
        private UC_Step2 m_ucStep2;
        private UC_Step3 m_ucStep3;
        private UC_Step4 m_ucStep4;
        private UC_Step5 m_ucStep5;
        private UC_Step7 m_ucStep7;
        private UC_Step8 m_ucStep8;

        /// <summary>
        /// Passing the host UC_Startup lets each step page call its SetContents to move the wizard
        /// forward or back. For example, UC_Step0 calls SetContents(1), and UC_Step5 calls
        /// SetContents(4) and SetContents(6).
        /// </summary>
        public MySubUserControls(MainWindow main, UC_Startup startup)
        {
            m_ucStep0   = new UC_Step0(main, startup);
            m_ucStep1   = new UC_Step1(main, startup);
            m_ucStep2   = new UC_Step2(main, startup);
            m_ucStep3   = new UC_Step3(main, startup);
            m_ucStep4   = new UC_Step4(main, startup);
            m_ucStep5   = new UC_Step5(main, startup);
            m_ucStep7   = new UC_Step7(main, startup);
            m_ucStep8   = new UC_Step8(main, startup);
        }

        //外部からコントロールを利用するためのプロパティ
        public UC_Step0 GetUCStep0
        {
            get { return m_ucStep0; }
        }
        public UC_Step1 GetUCStep1
        {
            get { return m_ucStep1; }
        }
        public UC_Step2 GetUCStep2
        {
            get { return m_ucStep2; }
        }
        public UC_Step3 GetUCStep3
        {
            get { return m_ucStep3; }
        }
        public UC_Step4 GetUCStep4
        {
            get { return m_ucStep4; }
        }
        public UC_Step5 GetUCStep5
        {
            get { return m_ucStep5; }
        }

        /// <summary>
        /// SetContents shows this page for step number 6, and shows UC_Step8 for step 7. Wizard
        /// step numbers stop matching class numbers after step 5.
        /// </summary>
        public UC_Step7 GetUCStep7
        {
            get { return m_ucStep7; }
        }

        public UC_Step8 GetUCStep8
        {
            get { return m_ucStep8; }
        }
    }
}
