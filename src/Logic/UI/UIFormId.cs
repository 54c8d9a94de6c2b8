namespace RepairMachine
{
    /// <summary>
    /// 界面编号，与界面配置表 UIForm 的 Id 一致；任务表 GameTask 的 UIFormId 列也用这些编号。
    /// </summary>
    public enum UIFormId
    {
        /// <summary>登录界面</summary>
        LoginForm = 1,

        /// <summary>加载界面</summary>
        LoaddingForm = 2,

        /// <summary>考生信息</summary>
        UserInfoForm = 3,

        /// <summary>任务提示</summary>
        TaskNoteForm = 4,

        /// <summary>通用提示</summary>
        TipForm = 5,

        /// <summary>工具箱</summary>
        ToolboxForm = 6,

        /// <summary>背包</summary>
        BackpackForm = 7,

        /// <summary>交卷退出</summary>
        ExitForm = 8,

        /// <summary>理论题</summary>
        TheoryTaskForm = 9,

        // 任务界面
        BasicInspectionTaskForm = 10,
        BatteryvoltagecheckForm = 11,
        CalibrationboardadjustmentForm = 12,
        CalibrationstepsequenceForm = 13,
        CalibrationToolSelectTaskForm = 14,
        CameraCheckTaskForm = 15,
        CheckthepowersupplyvoltageofthevisionsensorForm = 16,
        ChecktheresistancelofthevisionsensorForm = 17,
        CheckthesignalvoltageofthevisionsensorForm = 18,
        ComponentpositioningChangeForm = 19,
        ComponentpositioningForm = 20,
        DetectCANlinevoltageForm = 21,
        DetectionofCANbusterminalresistanceForm = 22,
        DynamiccheckForm = 23,
        DynamiccheckResultForm = 24,
        ExecuteprogramForm = 25,
        FaulttreeForm = 26,
        FunctionalVerificationForm = 27,
        IdentifyFaultPointsTaskForm = 28,
        IdentifythepointoffailureForm = 29,
        InquiryTaskForm = 30,
        InstallationStepsTaskForm = 31,
        InstallPartsTaskForm = 32,
        JewelryTaskForm = 33,
        LidarMappingForm = 34,
        LidarPerformanceDetectionTaskForm = 35,
        MultimeterCalibrationTaskForm = 36,
        PartsSelectionTaskForm = 37,
        PlaceItemsTaskForm = 38,
        ProtectCarTaskForm = 39,
        RemoveSortTaskForm = 40,
        RepairToolPrepareTaskForm = 41,
        SeatsettingForm = 42,
        StartCANAndSendProgramForm = 43,
        StraightLineAbilityTestForm = 44,
        TestInstructionTaskForm = 45,
        TestresultsconfirmedForm = 46,
        ToolChooseTaskForm = 47,
        ToolHomingTaskForm = 48,
        ToolUseTaskForm = 49,
        UnProtectCarTaskForm = 50,
        VehicleConsultationTaskForm = 51,
        VehicleLocationTaskForm = 52,
        ViewOilTaskForm = 53,
        WorkSitePreparationTaskForm = 54,
        DynamicCheck = 55,
    }
}
