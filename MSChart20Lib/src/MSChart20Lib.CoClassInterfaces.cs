namespace MSChart20Lib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    // The coclass interfaces, the control's dispatch interface and the enums that the classes of
    // MSChart20Lib.cs name. Each coclass interface carries the Guid of the IVc interface it
    // extends and adds nothing to it, so the classes implement it with the members they have.

    [ComImport, Guid("E9E0750E-BA0A-11D1-B137-0000F8753F5D")]
    public interface DataPoint : IVcDataPoint
    {
    }

    // Its IVc interface and class are not in the interop file, so it has no Guid to carry.
    public interface Label
    {
    }

    [ComImport, Guid("E9E0750A-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(LabelsClass))]
    public interface Labels : IVcLabels
    {
    }

    [ComImport, Guid("E9E074CB-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(LCoorClass))]
    public interface LCoor : IVcLCoor
    {
    }

    [ComImport, Guid("E9E074E8-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(LegendClass))]
    public interface Legend : IVcLegend
    {
    }

    [ComImport, Guid("E9E074EC-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(LightSourceClass))]
    public interface LightSource : IVcLightSource
    {
    }

    [ComImport, Guid("E9E074EE-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(LightSourcesClass))]
    public interface LightSources : IVcLightSources
    {
    }

    [ComImport, Guid("E9E07511-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(SeriesClass))]
    public interface Series : IVcSeries
    {
    }

    [ComImport, Guid("E9E07513-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(SeriesCollectionClass))]
    public interface SeriesCollection : IVcSeriesCollection
    {
    }

    [ComImport, Guid("E9E074E4-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(TitleClass))]
    public interface Title : IVcTitle
    {
    }

    [ComImport, Guid("E9E074F2-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(View3dClass))]
    public interface View3d : IVcView3d
    {
    }

    /// <summary>
    /// The control's dispatch interface, with the methods MSChartClass implements under the same
    /// DispIds.
    /// </summary>
    [ComImport, Guid("3A2B370A-BA0A-11D1-B137-0000F8753F5D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DMSChart
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(0x40), DispId(-552)]
        void AboutBox();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-550)]
        void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x31)]
        void EditPaste();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x32)]
        void EditCopy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x34)]
        void Layout();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x35)]
        void ToDefaults();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x38)]
        void SelectPart([In] short part, [In] short index1, [In] short index2, [In] short index3, [In] short index4);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x39)]
        void GetSelectedPart(out short part, out short index1, out short index2, out short index3, out short index4);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3b)]
        void TwipsToChartPart([In] int xVal, [In] int yVal, out short part, out short index1, out short index2, out short index3, out short index4);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x610)]
        void OLEDrag();
    }

    [ComImport, Guid("3A2B370A-BA0A-11D1-B137-0000F8753F5D"), CoClass(typeof(MSChartClass))]
    public interface MSChart : _DMSChart, _DMSChartEvents_Event
    {
    }

    // The events of _DMSChartEvents; MSChartClass handles none of them.
    [ComVisible(false)]
    public interface _DMSChartEvents_Event
    {
    }

    // Passed as I4; no member is named anywhere.
    public enum VtChChartType
    {
    }

    public enum VtChSeriesType
    {
    }

    public enum VtChPieWeightBasis
    {
    }

    public enum VtChPieWeightStyle
    {
    }
}
