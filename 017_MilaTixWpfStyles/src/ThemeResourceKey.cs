namespace MilaTix.Wpf.Styles
{
    /// <summary>
    ///     Ключи ресурсов темы.
    /// </summary>
    public enum ThemeResourceKey : int
    {
        /// <summary>
        /// Only WindowBorder, NotFilterableSchedulaleFieldColor and Invalid have explicit values.
        /// Every other member takes the previous value plus one. Counting from 0 here,
        /// SecondaryTabItemForeground is 202, ProgressBarBorderBrush is 229 and
        /// Color_noParameterExcel is 259, so the implicit run ends just below the explicit 260.
        /// Inserting or removing a member anywhere above renumbers every following member up to
        /// NotFilterableSchedulaleFieldColor.
        /// </summary>
        WindowBorder = 0,
        WindowActiveBorder,
        WindowControlMouseOverBackground,
        WindowHeaderBackground,
        WindowHeaderForeground,
        ContentBackground,
        ContentOuterBackground,
        ContentForeground,
        ContentControlMargin,
        ControlBorderThinThickness,
        ControlBorderDefaultThickness,
        ControlBorderDefaultThicknessTop,
        ControlBorderDefaultThicknessBottom,
        ControlBorderDefaultThicknessTopBottom,
        ControlBorderDefaultThicknessLeft,
        ControlBorderDefaultThicknessRight,
        ControlBorderDefaultThicknessLeftRight,
        ControlBorderDefaultThicknessLeftTop,
        ControlBorderDefaultThicknessLeftBottom,
        ControlBorderDefaultThicknessTopRight,
        ControlBorderDefaultThicknessBottomRight,
        ControlBorderDefaultThicknessLeftTopRight,
        ControlBorderDefaultThicknessLeftBottomRight,
        ControlForeground,
        ControlInactiveForeground,
        ControlInactiveSharperForeground,
        ControlBackground,
        ControlContentBackground,
        ControlHighlightBackground,
        ControlHoverBackground,
        ControlIsSelectedHoverBackground,
        ControlPressedBackground,
        ControlIsSelectedBackground,
        ControlBorderBrush,
        ControlBorderBrushLight,
        ControlMainBorderBrush,
        ControlGridBorderBrush,
        ControlIsDefaultBorderBrush,
        ControlHoverBorderBrush,
        ControlFocusBorderBrush,
        ControlPressedBorderBrush,
        ControlIsSelectedBorderBrush,
        ControlSpecialBorderBrush,
        ControlSpecialHoverBorderBrush,
        ScrollBarColor,
        ScrollBarHoverColor,
        ScrollBarWidth,
        ScrollBarWidthSmall,
        ControlBorderRadius,
        ControlBorderRadiusMid,
        ControlBorderRadiusTop,
        ControlBorderRadiusBottom,
        ControlDisabledOpacity,
        ControlSmallHeight,
        ControlDefaultHeight,
        ControlBigHeight,
        ControlSmallWidth,
        ControlMediumWidth,
        ControlBigWidth,
        ZeroMargin,
        SpacingMain,
        SpacingMainLeft,
        SpacingMainLeftRight,
        SpacingMainRight,
        SpacingMainTop,
        SpacingMainTopLeft,
        SpacingMainTopRight,
        SpacingMainTopLeftRight,
        SpacingMainTopRightBottom,
        SpacingMainBottom,
        SpacingMainBottomLeft,
        SpacingMainBottomTop,
        SpacingMainBottomTopLeft,
        SpacingMainBottomRight,
        SpacingMainBottomLeftRight,
        SpacingDefault,
        SpacingDefaultLeft,
        SpacingDefaultLeftRight,
        SpacingDefaultLeftTopBottom,
        SpacingDefaultTop,
        SpacingDefaultTopLeft,
        SpacingDefaultTopRight,
        SpacingDefaultTopRightBottom,
        SpacingDefaultTopLeftRight,
        SpacingDefaultRight,
        SpacingDefaultBottom,
        SpacingDefaultBottomTop,
        SpacingDefaultBottomLeft,
        SpacingDefaultBottomRight,
        SpacingDefaultBottomLeftRight,
        SpacingSmall,
        SpacingSmallLeft,
        SpacingSmallRight,
        SpacingSmallLeftRight,
        SpacingSmallBottomTop,
        SpacingSmallBottom,
        SpacingSmallBottomLeft,
        SpacingSmallBottomRight,
        SpacingSmallBottomLeftRight,
        SpacingSmallTop,
        SpacingSmallTopLeft,
        SpacingSmallTopRight,
        SpacingSmallTopLeftRight,
        SpacingTinyLeftRight,
        SpacingSmallTopNegative,
        SpacingDefaultTopNegative,
        SpacingMainTopNegative,
        SpacingMainRightNegative,
        SpacingDefaultTopMainLeft,
        SpacingMediumLeftRightMainTopBottom,
        SpacingMediumLeft,
        SpacingMediumLeftDefaultTopRightBottom,
        SpacingMainTopSmallBottom,
        SpacingBig,
        LayoutExpanderBackground,
        LayoutExpanderBorderBrush,
        GroupBoxHeaderBorder,
        GroupBoxHeaderForeground,
        ListItemBackground,
        ListItemHoverBackground,
        ListItemSelectedBackground,
        ListItemBorderBrush,
        ListItemHoverBorderBrush,
        ListItemSelectedBorderBrush,
        ButtonForeground,
        ButtonIsDefaultForeground,
        ButtonIsCancelForeground,
        ButtonIsDefaultBackground,
        ButtonIsCancelBackground,
        ButtonIsDefaultBorderBrush,
        ButtonIsCancelBorderBrush,
        ButtonIsDefaultHoverBackground,
        ButtonIsDefaultPressedBackground,
        ButtonIsCancelHoverBackground,
        ButtonIsCancelPressedBackground,
        ButtonIsDefaultHoverBorderBrush,
        ButtonIsDefaultPressedBorderBrush,
        ButtonIsDefaultFocusBorderBrush,
        ButtonIsCancelHoverBorderBrush,
        ButtonIsCancelPressedBorderBrush,
        ButtonIsCancelFocusBorderBrush,
        ButtonBackground,
        ButtonHoverBackground,
        ButtonPressedBackground,
        ButtonBorderBrush,
        ButtonHoverBorderBrush,
        ButtonPressedBorderBrush,
        ButtonFocusBorderBrush,
        ButtonBorderRadius,
        ButtonMinHeight,
        ButtonMinWidth,
        ButtonContentPadding,
        OkButtonBorderBrush,
        Button_Icon,
        Button_ExtraSmall,
        Button_Small,
        Button_Big,
        Button_CornerIcon,
        IconButtonSmallContentPadding,
        IconButtonContentPadding,
        IconButtonBigContentPadding,
        HorizontalIconButtonContentPadding,
        ToggleCheckboxBackground,
        GlyphForeground,
        BrandPurpleForeground,
        GrayForeground,
        ValidLabelForeground,
        WarningLabelForeground,
        ValueChangedBackgroundBrush,
        HasErrorBorderBrush,
        HasErrorBackgroundBrush,
        HasErrorForeground,
        ErrorLabelForeground,
        WarningContentBackground,
        MainTabItemHeight,
        MainTabItemMinWidth,
        MainTabItemMargin,
        MainTabItemPadding,
        MainTabItemSelectedBorderThickness,
        MainTabItemNotSelectedBorderThickness,
        MainTabItemBackground,
        MainTabItemForeground,
        MainTabItemContentBackground,
        MainTabItemBorderBrush,
        MainTabItemMouseOverBorderBrush,
        MainTabItemSelectedBorderBrush,
        MainTabItemMouseOverBackground,
        MainTabItemSelectedBackground,
        MainTabItemFontWeight,
        MainTabItemMouseOverFontWeight,
        MainTabItemSelectedOverFontWeight,
        TabItemErrorForeground,
        TabItemWarningForeground,
        TabItemNewItemForeground,
        TabItemOkForeground,
        SecondaryTabItemHeight,
        SecondaryTabItemMinWidth,
        SecondaryTabItemMargin,
        SecondaryTabItemPadding,
        SecondaryTabItemSelectedBorderThickness,
        SecondaryTabItemNotSelectedBorderThickness,
        SecondaryTabItemBackground,
        SecondaryTabItemForeground,

        SecondaryTabItemContentBackground,

        SecondaryTabItemBorderBrush,
        SecondaryTabItemMouseOverBorderBrush,

        SecondaryTabItemSelectedBorderBrush,

        SecondaryTabItemMouseOverBackground,

        SecondaryTabItemSelectedBackground,

        SecondaryTabItemFontWeight,

        SecondaryTabItemMouseOverFontWeight,

        SecondaryTabItemSelectedOverFontWeight,

        /// <summary>
        /// DefaultFontFamily is 212. The blank lines above do not affect numbering, and the
        /// parameter colours continue from 230 after ProgressBarBorderBrush.
        /// </summary>
        DefaultFontFamily,
        BigHeaderFontSize,
        MediumHeaderFontSize,
        HeaderFontSize,
        DefaultFontSize,
        MediumFontSize,
        SmallFontSize,
        DefaultTextBoxBorderBrush,
        HelperTextForeground,
        WarningTextForeground,
        ControlBorderColor,
        ControlDisabledForegroundColor,
        ProgressSpinnerColor,
        ProgressBarColor,
        ProgressBarBackgroundColor,
        ProgressBarHeight,
        ProgressBarBorderThickness,
        ProgressBarBorderBrush,


        //Parameters colors
        Color_newSharedParameter,
        Color_newParameter,
        Color_missingParameter,
        Color_changedInstanceType,
        Color_changedGroup,
        Color_changedParameterType,
        Color_changedBuiltInParameter,
        Color_changedIsShared,
        Color_changedValue,
        Color_readOnlyValue,
        Color_modifiedParameter,
        Color_definedByFormula,                         //- общий цвет ячейки с формулой
        Color_CreateSubCategories,

        Color_Calculated,                               //- цвет ячейки с рассчитанным типовым параметром
        Color_CalculatedInstance,                       //- цвет ячйки с рассчитанным экземплярным параметром  
        Color_VirtualRowColor,                          //- Цвет ячейки ВИРТУАЛЬНОЙ СТРОКИ
        Color_GroupingParameter,
        Color_GroupingParameterExcel,                   //- для отрисовки группирующего ромба в Excel

        Color_NoParameter,                        //- непараметрические атрибуты
        Color_InstanceParameter,                  //- цвет ячейки экземплярного параметра
        Color_InstanceReadOnlyParameter,          //- цвет ячейки экземплярного НЕредактируемого параметра
        Color_TypeParameter,                      //- цвет ячейки типового параметра
        Color_SharedParameter,                    //- цвет ячейки общего экземплярного параметра
        Color_TypeSharedParameter,                //- цвет ячейки типового общего параметра
        Color_FamilyParameter,                    //- цвет ячейки семейство-параметра
        Color_FamilySharedParameter,             //- цвет ячейки общего семейство-парметра
        Color_typeParameterExcel,
        Color_readOnlyValueExcel,
        Color_definedByFormulaExcel,
        Color_noParameterExcel,

        /// <summary>
        /// The explicit 260 matches what implicit numbering already gives here. If a member is
        /// inserted anywhere above without changing this value, Color_noParameterExcel also becomes
        /// 260. The compiler accepts duplicate enum values, so both names would then be one and the
        /// same key in the ThemeResourceValues dictionary, and one resource would overwrite the
        /// other. Removing a member above leaves a gap at 259 instead, which clashes with nothing.
        /// </summary>
        NotFilterableSchedulaleFieldColor = 260,        // - цвет ячейки не добавленного в спецификацию параметра

        /// <summary>
        /// Invalid is pinned to 261, so the members after it keep their values whatever changes
        /// above: Changed 262, Valid 263, NoMarkValue 264, Red 265, SoftBlue 266,
        /// Color_NotSchedulableField 267, ResultColor 268, DataGridRowHighlight 269.
        /// </summary>
        Invalid = 261,
        Changed,
        Valid,                                          
        NoMarkValue,

        Red,
        SoftBlue,
        Color_NotSchedulableField,

        ResultColor,
        /// <summary>
        /// A member added after DataGridRowHighlight takes 270 onward and collides with nothing.
        /// Adding keys here is the only place that leaves every existing value unchanged.
        /// </summary>
        DataGridRowHighlight,

        Grid_TransparentColor,
        Grid_GroupingParameter,
        Grid_ImutableParameter,
        Grid_ParameterSource_CalculatedWithTransaction,
        Grid_ParameterSource_CustomWithTransaction,
        Grid_ParameterSource_TypeWithTransaction,
        Grid_ParameterSource_TypeSharedWithTransaction,
        Grid_ParameterSource_GlobalWithTransaction,
        Grid_ParameterSource_GlobalSharedWithTransaction,
        Grid_ParameterSource_InstanceSharedWithTransaction,
        Grid_ParameterSource_InstanceWithTransaction,
        Theme7_ControlBrushKey,
        Theme8_ControlBrushKey,
        Theme9_ControlBrushKey,
        Theme10_ControlBrushKey,
        Theme11_ControlBrushKey,
        Theme14_ControlBrushKey,
        Theme15_ControlBrushKey,
        Theme44_ControlBrushKey
    }
}
