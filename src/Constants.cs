/*
 * Gathers the fixed string and integer constants shared across the tool. These cover the tags
 * compared against the main window's receive state, the sizes of parameter arrays and receive
 * buffers, the text encoding name, scanner read-mode names and the stages of receiving an image.
 * Every value is const, so it is compiled into each caller and nothing here holds state at run
 * time.
 */
using System.Windows;

namespace ViT
{
    /// <summary>
    /// 定数(実行前定義が必要なもの)
    /// </summary>
    class Constants
    {

        /// <summary>
        /// 受信状態
        /// </summary>
        public class ReceiveStates
        {
            /// <summary>
            /// Values for the main window's receive state; UC_Param sets it to NONE before sending
            /// a command.
            /// </summary>
            public const string TEXT = "text";

            public const string SETUP = "setup";

            public const string NONE = "none";

            public const string OCRRESULT = "ocrresult";

            public const string IMAGE = "image";

            public const string OCRPARAMS = "ocrParams";

            public const string REGISTER = "register";

            public const string PRESET = "Preset";

            public const string Responce = "Responce";
        }

        /// <summary>
        /// ユーザーが触らない基礎となる数値
        /// </summary>
        public class Common
        {
            /// <summary>
            /// Fixed lengths of the normal and OCR parameter arrays; the indexes in MyArray.NORMAL
            /// must stay below NORMAL_PARAMS_NUM, which is 20.
            /// </summary>
            public const int NORMAL_PARAMS_NUM = 20;

            public const int OCR_PARAMS_NUM = 55;

            public const string CHARACER_TYPE = "shift-jis";

            public const string RSLT_SYMBOL_TAG = "SYMBOL:";

            /// <summary>
            /// Two receive sizes are kept: 1280 for the default path and 128 for the 232C path.
            /// </summary>
            public const int RECEIVESIZE = 1280;

            public const int RECEIVESIZE_232C = 128;

            /// <summary>
            /// Framing pieces are kept as text; HEAD is empty and TERM is written as two hex digits
            /// rather than as a character.
            /// </summary>
            public const string HEAD = "";
            public const string TERM = "0D";

            /// <summary>
            /// 通信開始から画像受信開始までの予測時間(MS)・最大待ち時間
            /// </summary>
            public const int WAIT_TIME = 1500;

            /// <summary>
            /// Sizes LoginForm's user and password arrays: slots 0 to 49 take rows of the account
            /// file and slot 50 is filled by its constructor.
            /// </summary>
            public const int NUMBER_OF_USERS = 51;
        }

        /// <summary>
        /// サーバー側の動作モード
        /// </summary>
        public class ReadModes
        {
            public const string NONE = "none";

            public const string SINGLE = "single";

            public const string CONTINUE = "continue";

            public const string WATCH = "watch";

            public const string PRESET = "preset";

            public const string WAITTING = "wait";
        }

        /// <summary>
        /// 受信ステータス
        /// </summary>
        public static class RcvImgState
        {
            public const string HEAD1 = "HEAD1";
            public const string HEAD2 = "HEAD2";
            public const string IMAGEDATA = "imagedata";
            public const string ERROR = "error";
            public const string FINISH = "finish";
            public const string NONE = "none";
        }
    }

    /// <summary>
    /// 画像自動保存の設定(UC_Outputのコンボの番号)
    /// </summary>
    class AutoSaveSetting
    {
        /// <summary>
        /// Indexes of the auto-save combo items, so they must follow the order of the items in that
        /// combo.
        /// </summary>
        public const int AUTOSAVE_NONE = 0;
        public const int AUTOSAVE_ALL = 1;
        public const int AUTOSAVE_ERROR = 2;

        // 保存方法 (2は両方)
        public const int SAVE_BINARY = 0;
        /// <summary>
        /// Save method values; as the note above says, 2 stands for both methods together.
        /// </summary>
        public const int SAVE_SCREEN_SHOT = 1;
    }

    /// <summary>
    /// パラメータ配列の番号
    /// </summary>
    class MyArray
    {
        /// <summary>
        /// Mars.SetNormalPrmItemsの並び。開始モードは0番のCOMFROM
        /// </summary>
        public enum NORMAL
        {
            /// <summary>
            /// Positions in the normal parameter array; PORTIMG at 16 lies inside
            /// NORMAL_PARAMS_NUM.
            /// </summary>
            STARTMODE = 0,
            PORTIMG = 16
        }
    }
}
