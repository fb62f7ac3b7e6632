/*
 * Layout sizes in dp for the document creation section and field views, each converted to pixels
 * through ViewUtil.DpToPxInt.
 */
namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
    public static class UIDimensions {
        public static class Section
        {
            /// <summary>
            /// Expression-bodied, so each read calls ViewUtil.DpToPxInt again and nothing is
            /// cached; every section value is 8 dp.
            /// </summary>
            public static int CornerRadius => ViewUtil.DpToPxInt(8);
            public static int PaddingVertical => ViewUtil.DpToPxInt(8);
            public static int MarginHorizontal => ViewUtil.DpToPxInt(8);
            public static int Gap => ViewUtil.DpToPxInt(8);
        }
        public static class Field
        {
            /// <summary>
            /// Field padding is 16 dp across and 8 dp down; the vertical gaps are 2 dp (small) and
            /// 4 dp (big).
            /// </summary>
            public static int PaddingHorizontal => ViewUtil.DpToPxInt(16);
            public static int PaddingVertical => ViewUtil.DpToPxInt(8);
            public static int GapVerticalSmall => ViewUtil.DpToPxInt(2);
            public static int GapVerticalBig => ViewUtil.DpToPxInt(4);
            public static int AutoStickerMarginLeft => ViewUtil.DpToPxInt(4);
            public static int EditBtnMarginLeft => ViewUtil.DpToPxInt(8);
            public static int ErrorMarginTop => ViewUtil.DpToPxInt(8);    
        }
    }
}
