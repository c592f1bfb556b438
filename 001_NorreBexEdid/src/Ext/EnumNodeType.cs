namespace NorreBex.Edid.Ext
{
    /// <summary>
    /// 延伸區段的資料結構節點類型
    /// </summary>
    public enum EnumNodeType
    {
        /// <summary>
        /// 未知節點
        /// </summary>
        Unknown,

        /// <summary>
        /// EDID結構的葉節點
        /// </summary>
        EdidStructure,

        #region EDID定義內容  

        /// <summary>
        /// 基本區段
        /// </summary>
        BASEBlock,

        /// <summary>
        /// 基礎區段：標頭
        /// </summary>
        Header,

        /// <summary>
        /// 基礎區段：產品基本資訊
        /// </summary>
        GeneralInfo,

        /// <summary>
        /// 基礎區段：顯示設備的基本參數
        /// </summary>
        BasicDisplayParameters,

        /// <summary>
        /// 基礎區段：色彩處理特性
        /// </summary>
        ColorCharacteristics,

        /// <summary>
        /// 基礎區段：已建立時序資訊
        /// </summary>
        EstablishedTimings,

        /// <summary>
        /// 基礎區段：標準時序資訊
        /// </summary>
        StandardTimings,

        /// <summary>
        /// 基礎區段：基礎區段的詳細時序與功能定義
        /// </summary>
        BaseDescriptors,

        /// <summary>
        /// 基礎區段：詳細時序
        /// </summary>
        DetailedTiming,

        /// <summary>
        /// 基礎區段：用來佔用內容描述區間的資料區塊
        /// </summary>
        DescriptorDummy,

        /// <summary>
        /// 基礎區段：顯示螢幕的可配置範圍
        /// </summary>
        DisplayRangeLimits,

        /// <summary>
        /// 基礎區段：設備名稱
        /// </summary>
        DisplayProductName,

        /// <summary>
        /// 基礎區段：設備製造商額外定義的序號
        /// </summary>
        DisplaySerialNumber,

        /// <summary>
        /// 基礎區段：設備製造商額外定義的字串
        /// </summary>
        DisplayDataString,

        /// <summary>
        /// 基礎區段：顯示設備支援的額外色度模式
        /// </summary>
        AdditionalWhitePointData,

        /// <summary>
        /// 基礎區段：支援的額外時間模式定義
        /// </summary>
        AdditionalStandardTimings,

        #endregion

        #region CEA-EXT

        /// <summary>
        /// MAP區段, 用以辨識CTA(CEA)與DI區段的存在與否
        /// </summary>
        MAPBlock,

        /// <summary>
        /// CTA擴充區段
        /// </summary>
        CTABlock,

        /// <summary>
        /// CTA區段：基礎資訊
        /// </summary>
        CTAGeneral,

        /// <summary>
        /// CTA區段：CTA資料區塊
        /// </summary>
        CTADataBlocks,

        /// <summary>
        /// Boundary marker, not a data block kind: the CTA data block kinds sit between this and
        /// CTADB_End, so add new CTA kinds inside that range to keep the grouping.
        /// </summary>
        CTADB_Start,

        /// <summary>
        /// CTA區段：音源資訊(Audio Data Block)
        /// </summary>
        CTADB_ADB,

        /// <summary>
        /// CTA區段：視訊格式定義(Video Data Block)
        /// </summary>
        CTADB_VDB,

        /// <summary>
        /// CTA區段：顯示設備製造商 (AMD, HDMI 與 HDMI Forum) 規格定義
        /// </summary>
        CTADB_VSDB,

        /// <summary>
        /// Variants of CTADB_VSDB, one each for the AMD, HDMI and HDMI Forum definitions that
        /// CTADB_VSDB's own summary names.
        /// </summary>
        CTADB_VSDB_AMD,

        CTADB_VSDB_HDMI,

        CTADB_VSDB_HF,

        CTADB_SADB,

        CTADB_VDTC,

        /// <summary>
        /// The CTADB_EX_ members continue the CTA kinds inside the Start/End range. Values are
        /// implicit and sequential, so inserting a member shifts every later number, including the
        /// DI members.
        /// </summary>
        CTADB_EX_VCDB,

        CTADB_EX_VSVDB,

        CTADB_EX_VDDDB,

        CTADB_EX_VVTBE,

        CTADB_EX_RHVDB,

        CTADB_EX_CDB,

        CTADB_EX_HSMDB,

        CTADB_EX_HDMDB,

        CTADB_EX_VFPDB,

        CTADB_EX_YCC420VDB,

        CTADB_EX_YCC420CMDB,

        CTADB_EX_VSADB,

        CTADB_EX_RHADB,

        CTADB_EX_RCDB,

        CTADB_EX_SLDB,

        CTADB_EX_IFDB,

        CTADB_EX_HFEEODB,

        /// <summary>
        /// Closing boundary marker for the CTA data block kinds; it is not a data block itself.
        /// </summary>
        CTADB_End,

        /// <summary>
        /// CTA區段：詳細時序
        /// </summary>
        CTADetailedTimings,

        #endregion

        #region DI-EXT

        /// <summary>
        /// DI-EXT區段
        /// </summary>
        DIDBlock,

        /// <summary>
        /// DI區段：基礎資訊
        /// </summary>
        DIDGeneral,

        /// <summary>
        /// DI區段：資料區塊
        /// </summary>
        DIDDataBlocks,

        /// <summary>
        /// Boundary marker, not a data block kind: the DI data block kinds sit between this and
        /// DIDDB_End, so add new DI kinds inside that range.
        /// </summary>
        DIDDB_Start,

        DIDDB_TT_1,

        DIDDB_TT_7,

        /// <summary>
        /// Closing boundary marker for the DI data block kinds and the last member, so a member
        /// added after it gets the highest value.
        /// </summary>
        DIDDB_End

        #endregion

    }
}
