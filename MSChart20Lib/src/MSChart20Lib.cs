/*
 * Declares the managed interop surface of a COM charting ActiveX library: dual dispatch
 * interfaces, creatable coclasses and the enumerations their members take. Each interface is
 * marked ComImport with a fixed Guid, so a cast or call is bound to the COM object through that
 * identifier rather than to managed code, and each DispId must match the number that late-bound
 * callers send through IDispatch. The classes implement those interfaces with extern methods whose
 * bodies the runtime supplies, so constructing one activates the COM object by its class Guid and
 * every call on it crosses into native code. Collection interfaces turn the COM enumerator into an
 * IEnumerator so foreach works, and enum arguments are marshaled as 32-bit integers.
 */
namespace MSChart20Lib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// FDual together with FDispatchable means the object can be called both through its vtable and
    /// through IDispatch by DispId, so the member order here and the DispId values must both stay
    /// as declared or calls land on the wrong native method.
    /// </summary>
    [ComImport, Guid("E9E0750E-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcDataPoint
    {
        /// <summary>
        /// MethodImpl InternalCall with MethodCodeType.Runtime gives this member no managed body;
        /// the runtime forwards the call to the COM object and turns a failing HRESULT into an
        /// exception.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ResetCustom();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Select();
    }

    /// <summary>
    /// DefaultMember names _Text as the member that late-bound callers reach when they use the
    /// object itself as a value, as the legend-free title and footnote interfaces below also do.
    /// </summary>
    [ComImport, DefaultMember("_Text"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E9E0750C-BA0A-11D1-B137-0000F8753F5D")]
    public interface IVcDataPointLabel
    {
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ResetCustomLabel();
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Select();
    }

    /// <summary>
    /// Deriving from IEnumerable lets the collection be used in foreach; the enumerator is obtained
    /// from the COM object rather than built in managed code.
    /// </summary>
    [ComImport, Guid("E9E0752A-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcDataPoints : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enumerator id, and the custom marshaler wraps the returned
        /// COM enumerator in an IEnumerator; new hides IEnumerable.GetEnumerator so the interop
        /// version is the one bound. TypeLibFunc(1) marks the function restricted.
        /// </summary>
        [DispId(-4), TypeLibFunc(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// SpecialName makes this the getter of an _Item property, and TypeLibFunc(0x40) hides it
        /// from browsers. Index is declared short but marshaled as U2, so the 16 bits are passed as
        /// unsigned: -1 reaches the object as 65535.
        /// </summary>
        [TypeLibFunc(0x40), DispId(2), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DataPoint get__Item([In, MarshalAs(UnmanagedType.U2)] short Index);
    }

    [ComImport, Guid("E9E074E6-BA0A-11D1-B137-0000F8753F5D"), DefaultMember("_Text"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcFootnote
    {
        /// <summary>
        /// PreserveSig with a void return passes the native signature through unchanged, so a
        /// failure code from Select is not turned into an exception here, unlike Select on
        /// IVcDataPoint or IVcSeries.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Select();
    }

    [ComImport, Guid("E9E074CB-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcLCoor
    {
        /// <summary>
        /// X and Y are C# ints marshaled as U4, so the same 32 bits are sent but read as unsigned;
        /// a negative value such as -1 arrives as 4294967295.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Set([In, MarshalAs(UnmanagedType.U4)] int X, [In, MarshalAs(UnmanagedType.U4)] int Y);
    }

    [ComImport, Guid("E9E0750A-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcLabels : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// DispId 0 is the standard value id, so this getter is the default property: a late-bound
        /// caller indexing the collection directly reaches it. LabelIndex is passed as an unsigned
        /// 16-bit value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0), SpecialName]
        [return: MarshalAs(UnmanagedType.Interface)]
        Label get_Item([In, MarshalAs(UnmanagedType.U2)] short LabelIndex);
    }

    [ComImport, Guid("E9E074E8-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcLegend
    {
        /// <summary>
        /// Like the title and footnote Select, PreserveSig leaves any failure code unreported as an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Select();
    }

    [ComImport, Guid("E9E074EC-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), DefaultMember("_Intensity")]
    public interface IVcLightSource
    {
        /// <summary>
        /// All four arguments go across as 4-byte floats (R4), matching the parameters of Add on
        /// the light source collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Set([In, MarshalAs(UnmanagedType.R4)] float X, [In, MarshalAs(UnmanagedType.R4)] float Y, [In, MarshalAs(UnmanagedType.R4)] float Z, [In, MarshalAs(UnmanagedType.R4)] float Intensity);
    }

    [ComImport, Guid("E9E074EE-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcLightSources : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Returns the newly added light source as an interface pointer; its four float arguments
        /// mirror those of Set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LightSource Add([In, MarshalAs(UnmanagedType.R4)] float X, [In, MarshalAs(UnmanagedType.R4)] float Y, [In, MarshalAs(UnmanagedType.R4)] float Z, [In, MarshalAs(UnmanagedType.R4)] float Intensity);
        /// <summary>
        /// Index is sent as an unsigned 16-bit value, the same encoding get__Item uses, so an index
        /// read back for one call can be passed to the other unchanged.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Remove([In, MarshalAs(UnmanagedType.U2)] short Index);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(0x40), DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LightSource get__Item([In, MarshalAs(UnmanagedType.U2)] short Index);
    }

    [ComImport, Guid("E9E07511-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcSeries
    {
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Select();
        /// <summary>
        /// A parameterized property getter: it maps a chart type to a series type, and the
        /// VtChChartType argument is sent as a 32-bit integer (I4).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12), SpecialName]
        VtChSeriesType get_TypeByChartType([In, MarshalAs(UnmanagedType.I4)] VtChChartType chartType);
    }

    [ComImport, Guid("E9E07513-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IVcSeriesCollection : IEnumerable
    {
        [DispId(-4), TypeLibFunc(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Count is a plain method with DispId 1 rather than a property, so C# callers must write
        /// Count() with parentheses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        int Count();
        /// <summary>
        /// Indexes the series collection through a hidden _Item getter; the short index is
        /// marshaled as unsigned, as in the other collections.
        /// </summary>
        [DispId(2), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Series get__Item([In, MarshalAs(UnmanagedType.U2)] short Index);
    }

    [ComImport, DefaultMember("_Text"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E9E074E4-BA0A-11D1-B137-0000F8753F5D")]
    public interface IVcTitle
    {
        [DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Select();
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E9E074F2-BA0A-11D1-B137-0000F8753F5D")]
    public interface IVcView3d
    {
        /// <summary>
        /// Rotation and Elevation are sent as 4-byte floats; the call itself takes no unit
        /// argument.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Set([In, MarshalAs(UnmanagedType.R4)] float Rotation, [In, MarshalAs(UnmanagedType.R4)] float Elevation);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E9E074FA-BA0A-11D1-B137-0000F8753F5D")]
    public interface IVcWeighting
    {
        /// <summary>
        /// Both enum arguments are passed as 32-bit integers, so any int cast to these enum types
        /// is sent unchecked to the COM object.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Set([In, MarshalAs(UnmanagedType.I4)] VtChPieWeightBasis Basis, [In, MarshalAs(UnmanagedType.I4)] VtChPieWeightStyle Style);
    }

    /// <summary>
    /// ComImport on a class with FCanCreate means new LCoorClass() asks COM to create the object
    /// registered under this Guid; ClassInterface None exposes no generated class interface, so
    /// members are reached only through the implemented interfaces.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("E9E074CC-BA0A-11D1-B137-0000F8753F5D")]
    public class LCoorClass : IVcLCoor, LCoor
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Set([In] int X, [In] int Y);
    }

    /// <summary>
    /// Listing IEnumerable as well as IVcLabels lets foreach bind to the class directly; its
    /// GetEnumerator carries the same DispId and marshaler as the interface member.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("E9E0750B-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class LabelsClass : IVcLabels, Labels, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// Carries DispId 0 like IVcLabels.get_Item, so calls through the class or through the
        /// interface reach the same default property on the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Label get_Item([In] short LabelIndex);
    }

    [ComImport, Guid("E9E074E9-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class LegendClass : IVcLegend, Legend
    {
        /// <summary>
        /// Keeps PreserveSig to match IVcLegend.Select, so a failure is not raised as an exception
        /// through the class either.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void Select();
    }

    /// <summary>
    /// The class repeats the _Intensity default member of IVcLightSource so late-bound access
    /// behaves the same on both.
    /// </summary>
    [ComImport, Guid("E9E074ED-BA0A-11D1-B137-0000F8753F5D"), ClassInterface(ClassInterfaceType.None), DefaultMember("_Intensity"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class LightSourceClass : IVcLightSource, LightSource
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void Set([In] float X, [In] float Y, [In] float Z, [In] float Intensity);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("E9E074EF-BA0A-11D1-B137-0000F8753F5D"), ClassInterface(ClassInterfaceType.None)]
    public class LightSourcesClass : IVcLightSources, LightSources, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(1), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// The class parameters carry only [In]; the interface declaration supplies the R4
        /// marshaling that the call uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern LightSource Add([In] float X, [In] float Y, [In] float Z, [In] float Intensity);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Remove([In] short Index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(4), TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern LightSource get__Item([In] short Index);
    }

    /// <summary>
    /// ComSourceInterfaces names the event interface the control raises, as a null-terminated list,
    /// and implementing _DMSChartEvents_Event lets .NET code subscribe to those events with +=.
    /// FLicensed means creation needs a valid license and FControl marks it as an ActiveX control
    /// to be hosted in a container.
    /// </summary>
    [ComImport, ComSourceInterfaces("MSChart20Lib._DMSChartEvents\0\0"), ClassInterface(ClassInterfaceType.None), DefaultMember("ChartData"), Guid("3A2B370C-BA0A-11D1-B137-0000F8753F5D"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl)]
    public class MSChartClass : _DMSChart, MSChart, _DMSChartEvents_Event
    {
        /// <summary>
        /// DispId -552 is the standard about-box id, and TypeLibFunc(0x40) hides it from browsers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(0x40), DispId(-552)]
        public virtual extern void AboutBox();
        /// <summary>
        /// DispId -550 is the standard refresh id shared by ActiveX controls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-550)]
        public virtual extern void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x31)]
        public virtual extern void EditPaste();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x32)]
        public virtual extern void EditCopy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x34)]
        public virtual extern void Layout();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x35)]
        public virtual extern void ToDefaults();
        /// <summary>
        /// Takes the same five values that GetSelectedPart returns, so a selection read with
        /// GetSelectedPart can be restored by passing the results back here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x38)]
        public virtual extern void SelectPart([In] short part, [In] short index1, [In] short index2, [In] short index3, [In] short index4);
        /// <summary>
        /// Returns the selected part and up to four index values through out parameters instead of
        /// a return value, so all five must be declared by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x39)]
        public virtual extern void GetSelectedPart(out short part, out short index1, out short index2, out short index3, out short index4);
        /// <summary>
        /// Takes a point as xVal and yVal and returns, through the same five out parameters as
        /// GetSelectedPart, the part found there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3b)]
        public virtual extern void TwipsToChartPart([In] int xVal, [In] int yVal, out short part, out short index1, out short index2, out short index3, out short index4);
        /// <summary>
        /// DispId 0x610 falls outside the 0x31 to 0x3b range of the other chart methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x610)]
        public virtual extern void OLEDrag();
    }

    [Guid("D8898460-742F-11CF-8AEA-00AA00C00905")]
    public enum OLEDragConstants
    {
        /// <summary>
        /// Manual is 0 and Automatic 1; the values are listed out of numeric order, so code must
        /// use the names, not the declaration position.
        /// </summary>
        chOLEDragAutomatic = 1,
        chOLEDragManual = 0
    }

    [Guid("D8898461-742F-11CF-8AEA-00AA00C00905")]
    public enum OLEDropConstants
    {
        /// <summary>
        /// The drop modes run None 0, Manual 1, Automatic 2, again declared in reverse numeric
        /// order.
        /// </summary>
        chOLEDropAutomatic = 2,
        chOLEDropManual = 1,
        chOLEDropNone = 0
    }

    /// <summary>
    /// Like the other coclasses, constructing this class creates the COM series object by its Guid;
    /// its two methods reuse DispIds 0x10 and 0x12 from IVcSeries.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("E9E07512-BA0A-11D1-B137-0000F8753F5D")]
    public class SeriesClass : IVcSeries, Series
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        public virtual extern void Select();
        /// <summary>
        /// The argument is a VtChChartType and the result a VtChSeriesType; both cross as 32-bit
        /// integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x12)]
        public virtual extern VtChSeriesType get_TypeByChartType([In] VtChChartType chartType);
    }

    [ComImport, Guid("E9E07514-BA0A-11D1-B137-0000F8753F5D"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SeriesCollectionClass : IVcSeriesCollection, SeriesCollection, IEnumerable
    {
        /// <summary>
        /// Matches IVcSeriesCollection.GetEnumerator, so foreach over the class yields the COM
        /// series objects wrapped as an IEnumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4), TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern int Count();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(2), TypeLibFunc(0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Series get__Item([In] short Index);
    }

    /// <summary>
    /// Hosts the title dispatch interface; Select keeps PreserveSig as on IVcTitle.
    /// </summary>
    [ComImport, DefaultMember("_Text"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("E9E074E5-BA0A-11D1-B137-0000F8753F5D")]
    public class TitleClass : IVcTitle, Title
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        public virtual extern void Select();
    }

    /// <summary>
    /// Creating this class activates the 3D view object; its Set forwards Rotation and Elevation
    /// under DispId 4.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("E9E074F3-BA0A-11D1-B137-0000F8753F5D"), ClassInterface(ClassInterfaceType.None)]
    public class View3dClass : IVcView3d, View3d
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void Set([In] float Rotation, [In] float Elevation);
    }

    [Guid("E76E7298-BD49-11D1-B137-0000F8753F5D")]
    public enum VtAngleUnits
    {
        /// <summary>
        /// Degrees 0, Radians 1, Grads 2: the numeric order differs from the listed order.
        /// </summary>
        VtAngleUnitsDegrees = 0,
        VtAngleUnitsGrads = 2,
        VtAngleUnitsRadians = 1
    }

    [Guid("3A2B3708-BA0A-11D1-B137-0000F8753F5D")]
    public enum VtBorderStyle
    {
        /// <summary>
        /// Only two border styles exist, None 0 and FixedSingle 1.
        /// </summary>
        VtBorderStyleFixedSingle = 1,
        VtBorderStyleNone = 0
    }

    [Guid("B8CC5B9B-BD29-11D1-B137-0000F8753F5D")]
    public enum VtBrushHatches
    {
        /// <summary>
        /// HatchCount is 6, one past the last hatch value 5, so it equals the number of hatch
        /// styles (0 to 5) rather than naming a hatch.
        /// </summary>
        VtBrushHatchCount = 6,
        VtBrushHatchCross = 4,
        VtBrushHatchDiagonalCross = 5,
        VtBrushHatchDownDiagonal = 2,
        VtBrushHatchHorizontal = 0,
        VtBrushHatchUpDiagonal = 3,
        VtBrushHatchVertical = 1
    }

    [Guid("B8CC5B9A-BD29-11D1-B137-0000F8753F5D")]
    public enum VtBrushPatterns
    {
        VtBrushPattern25Percent = 4,
        VtBrushPattern50Percent = 3,
        VtBrushPattern75Percent = 2,
        VtBrushPattern88Percent = 1,
        VtBrushPattern94Percent = 0,
        /// <summary>
        /// TypeLibVar(0x40) hides this entry; its value 0x12 (18) is one past the highest pattern,
        /// InvertedTrellis at 0x11 (17), so it counts the eighteen patterns 0 to 17 rather than
        /// naming one.
        /// </summary>
        [TypeLibVar(0x40)]
        VtBrushPatternCount = 0x12,
        VtBrushPatternBoldDownDiagonal = 7,
        VtBrushPatternBoldHorizontal = 5,
        VtBrushPatternBoldUpDiagonal = 8,
        VtBrushPatternBoldVertical = 6,
        VtBrushPatternChecks = 9,
        VtBrushPatternDownDiagonal = 13,
        VtBrushPatternGrid = 15,
        VtBrushPatternHorizontal = 11,
        VtBrushPatternInvertedTrellis = 0x11,
        VtBrushPatternTrellis = 0x10,
        VtBrushPatternUpDiagonal = 14,
        VtBrushPatternVertical = 12,
        VtBrushPatternWeave = 10
    }

    [Guid("B8CC5B99-BD29-11D1-B137-0000F8753F5D")]
    public enum VtBrushStyle
    {
        /// <summary>
        /// Null is 0, so a default-initialized VtBrushStyle means no brush.
        /// </summary>
        VtBrushStyleHatched = 3,
        VtBrushStyleNull = 0,
        VtBrushStylePattern = 2,
        VtBrushStyleSolid = 1
    }

    [Guid("C091D293-BD43-11D1-B137-0000F8753F5D")]
    public enum VtChAxisId
    {
        /// <summary>
        /// None is 4, after the four real axes X 0, Y 1, Y2 2 and Z 3, so a zero value means the X
        /// axis, not no axis.
        /// </summary>
        VtChAxisIdNone = 4,
        VtChAxisIdX = 0,
        VtChAxisIdY = 1,
        VtChAxisIdY2 = 2,
        VtChAxisIdZ = 3
    }

    [Guid("C091D297-BD43-11D1-B137-0000F8753F5D")]
    public enum VtChAxisTickStyle
    {
        /// <summary>
        /// None is 0, so a default-initialized value means no tick marks; Center, Inside and
        /// Outside follow as 1, 2 and 3.
        /// </summary>
        VtChAxisTickStyleCenter = 1,
        VtChAxisTickStyleInside = 2,
        VtChAxisTickStyleNone = 0,
        VtChAxisTickStyleOutside = 3
    }
}
