namespace ConvBspfToBkp
{
    /// <summary>
    /// Value kind of a VariableTable entry; the number is the type code that
    /// GetBkpStrngVarStructType1 and GetSentValue test (Double = 2 becomes 22 once a unit is known).
    /// </summary>
    public enum SizeCodeType
    {
        OneString = 1,
        Double = 2,
        TwoStrings = 3,
        IntegerString = 4,
        EmptyString = 5,
        QuotedString = 6,
        NameString = 7
    }

    public enum IndexTypeEnum
    {
        NoIndex,
        IndexAndConstant
    }

    /// <summary>
    /// One VariableTable entry: .bkp keyword, .bspf variable, type code, unit type and sentence.
    /// A struct, so that ParseAndCreateVariableBkpStringList changes only its own copy.
    /// </summary>
    public struct VariableStruct
    {
        public string mmvar;
        public string acmvar;
        public int type;
        public int nIndex;
        public IndexTypeEnum indexType;
        public string uomtype;
        public string sentence;

        public VariableStruct(string mmvar, string acmvar, SizeCodeType type, int nIndex, IndexTypeEnum indexType, string uomtype, string sentence)
        {
            this.mmvar = mmvar;
            this.acmvar = acmvar;
            this.type = (int)type;
            this.nIndex = nIndex;
            this.indexType = indexType;
            this.uomtype = uomtype;
            this.sentence = sentence;
        }
    }

    /// <summary>
    /// One UOMTable row: unit set, unit type, .bspf symbol, .bkp symbol and the .bkp row and column codes.
    /// </summary>
    public struct UOMtruct
    {
        public string acmUOMset;
        public string acmUOMtype;
        public string acmUOMsymbol;
        public string mmUOMsymbol;
        public int mmrow;
        public int mmcol;
        public string sCategory;

        public UOMtruct(string acmUOMset, string acmUOMtype, string acmUOMsymbol, string mmUOMsymbol, int mmrow, int mmcol, string sCategory)
        {
            this.acmUOMset = acmUOMset;
            this.acmUOMtype = acmUOMtype;
            this.acmUOMsymbol = acmUOMsymbol;
            this.mmUOMsymbol = mmUOMsymbol;
            this.mmrow = mmrow;
            this.mmcol = mmcol;
            this.sCategory = sCategory;
        }
    }
}
