/*
 * Declares the managed entry points into the native NITE library and the callback signatures that
 * library calls back into, as static P/Invoke stubs with no logic of their own. Native objects are
 * addressed by an integer id, and most groups follow the same life cycle: Create, configure
 * through Set/Get pairs, Register callbacks, Unregister them, then Destroy. Every Register call
 * takes a delegate and an opaque cookie and writes a handle through its ref argument, and that
 * handle is what the matching Unregister call expects. Every function returns a 32-bit status
 * through the XnStatus alias, and results come back only through out or ref parameters.
 */
using System;
using System.Runtime.InteropServices;
using XnStatus = System.Int32;
using XnFloat = System.Single;
using OpenNI;

namespace NITE
{
    /// <summary>
    /// Static and internal, so it has no instances, and only code in this assembly can reach these
    /// stubs; wrapper types are expected to turn the raw ids, handles and status codes into managed
    /// objects.
    /// </summary>
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Every DllImport names this constant, so changing it retargets all entry points at once;
        /// the runtime loader adds the platform's file extension and prefix when it probes for the
        /// library.
        /// </summary>
        private const string NITELibraryName = "XnVCNITE_1_3_1";

        // SessionManager.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_Create(string strName);

        /// <summary>
        /// No EntryPoint is given on any import, so each C# method name must match the native
        /// export exactly; renaming a stub breaks it at first call with an
        /// EntryPointNotFoundException rather than at compile time.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_Destroy(int id);

        /// <summary>
        /// pContext and the three generator pointers cross as raw native pointers, so passing
        /// IntPtr.Zero sends a null pointer. The two focus strings go out as ANSI copies, which is
        /// the DllImport default; the marshaler frees those copies when the call returns, so the
        /// native side cannot keep them.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_Initialize(int id, IntPtr pContext, string strUseAsFocus, string strUseAsQuickRefocus, IntPtr tracker, IntPtr focusGenerator, IntPtr quickRefocusGenerator);

        /// <summary>
        /// Takes the context pointer again on every update instead of reusing the one handed to
        /// Initialize, so the caller has to keep that context alive and pass the same pointer each
        /// frame.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_Update(int id, IntPtr pContext);

        /// <summary>
        /// The timeout is a 32-bit signed int, which caps it at 2,147,483,647, about 24.8 days if
        /// counted in milliseconds; a value built from a larger long has to be range-checked before
        /// the cast.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_SetQuickRefocusTimeout(int id, Int32 nMilliseconds);

        /// <summary>
        /// As an out parameter the value counts as assigned after the call even when the returned
        /// status reports failure, so callers must check the status before they use it.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_GetQuickRefocusTimeout(int id, out Int32 pnMilliseconds);

        /// <summary>
        /// The area struct goes by reference, so native code gets a pointer to the caller's copy;
        /// its field layout must match the native struct exactly, or all three axes shift.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_SetQuickRefocusArea(int id, ref BoundingBox3D pArea);

        /// <summary>
        /// Sets the same area as the call above, but as three lengths passed by value, one per
        /// axis, so no struct marshaling is needed.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_SetQuickRefocusAreaByLength(int id, float fX, float fY, float fZ);

        /// <summary>
        /// Uses ref rather than out for the three lengths, so C# requires the caller to initialize
        /// each float before the call, even though the native side writes them.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_GetQuickRefocusArea(int id, ref float pfX, ref float pFY, ref float pfZ);

        /// <summary>
        /// Combines a by-reference area with an Int32 timeout, unlike SetQuickRefocusArea, which
        /// takes the area alone.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_ForceQuickRefocus(int id, ref BoundingBox3D pArea, Int32 nForcedTimeout);

        /// <summary>
        /// The generator is a raw native pointer. The id written to pnGestureID is the one
        /// RemoveGesture takes later, so callers have to store it.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_AddGestureByGenerator(int id, IntPtr gestureGenerator, string strName, out Int32 pnGestureID);

        /// <summary>
        /// Same as the generator version, but it takes the native context pointer, so the native
        /// side picks the gesture source itself.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_AddGestureByContext(int id, IntPtr pContext, string strName, out Int32 pnGestureID);

        /// <summary>
        /// Registers a gesture for quick refocus rather than for full focus; its returned id pairs
        /// with RemoveQuickRefocus, not with RemoveGesture.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_AddQuickRefocusByGenerator(int id, IntPtr gestureGenerator, string strName, out Int32 pnGestureID);

        /// <summary>
        /// Context-based counterpart of the quick refocus registration above; its id also pairs
        /// with RemoveQuickRefocus.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_AddQuickRefocusByContext(int id, IntPtr pContext, string strName, out Int32 pnGestureID);

        /// <summary>
        /// Expects an id written by one of the AddGesture calls; quick refocus ids are removed
        /// through the separate call below.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_RemoveGesture(int id, Int32 nGestureID);

        /// <summary>
        /// Counterpart of RemoveGesture for ids produced by the AddQuickRefocus calls.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_RemoveQuickRefocus(int id, Int32 nGestureID);

        /// <summary>
        /// Takes only the manager id; the timeout and box it works with are set through the calls
        /// that follow.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_StartPrimaryStatic(int id);

        /// <summary>
        /// Pairs with StartPrimaryStatic and takes only the manager id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_StopPrimaryStatic(int id);

        /// <summary>
        /// The timeout here is a single-precision float, while the quick refocus timeout is an
        /// Int32, so the two must not be fed the same value in the same units without checking.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_SetPrimaryStaticTimeout(int id, Single fTimeout);

        /// <summary>
        /// Reads back the float timeout through an out slot, which native code fills through a
        /// pointer.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_GetPrimaryStaticTimeout(int id, out Single pfTimeout);

        /// <summary>
        /// The static box is given as three separate floats by value, not as a BoundingBox3D.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_SetPrimaryStaticBoundingBox(int id, Single fX, Single fY, Single fZ);

        /// <summary>
        /// Returns the three box lengths through out parameters, so unlike GetQuickRefocusArea the
        /// caller need not initialize them.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionManager_GetPrimaryStaticBoundingBox(int id, out Single pfX, out Single pfY, out Single pfZ);


        // SessionGenerator.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_TrackPoint(int id, ref Point3D pPosition);

        /// <summary>
        /// Drops a single tracked point, chosen by its Int32 id, from the session generator named
        /// by the first argument.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_LosePoint(int id, Int32 pt);

        /// <summary>
        /// Drops every tracked point of this generator in one call, with no point id needed.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_LosePoints(int id);

        /// <summary>
        /// ref lets native code write the focus point into the caller's Point3D; since it is ref
        /// and not out, the caller must pass an initialized struct.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_GetFocusPoint(int id, ref Point3D pFocus);

        /// <summary>
        /// Ends the current session of the generator; only the id crosses.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_EndSession(int id);

        /// <summary>
        /// Starts a session at a focus point that the caller supplies by reference, instead of
        /// waiting for a focus gesture.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_ForceSession(int id, ref Point3D pFocus);

        /// <summary>
        /// A C# bool is marshaled by default as a 4-byte Win32 BOOL, and because it is ref the
        /// caller must assign it before the call.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_IsInSession(int id, ref bool pbInSession);

        /// <summary>
        /// The delegate becomes a native function pointer only for as long as the managed delegate
        /// lives; the caller must keep a reference to it until the matching Unregister, or the
        /// garbage collector may free it while native code can still call it. pCookie comes back
        /// unchanged as the callback's last argument, and pHandle receives the unregister handle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_RegisterToSessionStart(int id, SessionStartCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Same registration pattern as session start; the written handle goes to
        /// UnregisterFromSessionEnd only.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_RegisterToSessionEnd(int id, SessionEndCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The focus progress callback receives a string, a position and a float progress; the same
        /// rule about keeping the delegate alive applies.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_RegisterToSessionFocusProgress(int id, SessionFocusProgressCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterToSessionStart; after this call the delegate kept
        /// for it may be released.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_UnregisterFromSessionStart (int id, IntPtr hCB);

        /// <summary>
        /// Undoes RegisterToSessionEnd using the handle it wrote.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_UnregisterFromSessionEnd(int id, IntPtr hCB);

        /// <summary>
        /// Undoes RegisterToSessionFocusProgress using the handle it wrote.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSessionGenerator_UnregisterFromSessionFocusProgress(int id, IntPtr hCB);


        // Broadcaster.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvBroadcaster_Create(string strName);

        /// <summary>
        /// Int32 and int are the same type, so Destroy calls typed either way take the same id
        /// values.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvBroadcaster_Destroy(Int32 id);


        // FlowRouter.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvFlowRouter_Create(string strName);

        /// <summary>
        /// Releases a flow router created by the call above.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvFlowRouter_Destroy(Int32 id);

        /// <summary>
        /// The second argument is the integer id of another native object acting as a message
        /// listener, so listener ids and router ids come from the same id scheme used throughout.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvFlowRouter_SetActive(int id, int messageListener);

        /// <summary>
        /// Writes the id of the currently active listener into the out slot.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvFlowRouter_GetActive(int id, out Int32 pMessageListener);


        // PointFilter.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointFilter_Create(string strName);

        /// <summary>
        /// Releases a point filter by id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointFilter_Destroy(Int32 id);

        /// <summary>
        /// Takes a point id, the same Int32 kind that the point callbacks report, and makes it the
        /// primary point.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointFilter_OverridePrimary(int id, Int32 nNewPrimary);


        // PointArea.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_CreateByBoundingBox(ref BoundingBox3D pArea, bool bRelative, string strName);

        /// <summary>
        /// Builds an area from two corner points passed by reference instead of from a box.
        /// bRelative crosses as a 4-byte BOOL, and strName is an ANSI copy freed after the call.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_CreateByPoints(ref Point3D pMin, ref Point3D pMax, bool bRelative, string strName);

        /// <summary>
        /// Releases a point area made by either Create call.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_Destroy(Int32 id);

        /// <summary>
        /// Same inputs as CreateByBoundingBox minus the name, applied to an existing area id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_ChangeAreaByBoundingBox(int id, ref BoundingBox3D pArea, bool bRelative);

        /// <summary>
        /// Corner-point counterpart of the change call above.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_ChangeAreaByPoints(int id, ref Point3D pMin, ref Point3D pMax, bool bRelative);

        /// <summary>
        /// Standard register pattern: keep the delegate alive, and keep the written handle for
        /// UnregisterFromPointSilenced.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_RegisterToPointSilenced(int id, PointSilencedCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Its callback gets the id of the point that came back; the handle pairs with
        /// UnregisterFromPointRevived.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_RegisterToPointRevived(int id, PointRevivedCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Its callback gets the id of a silenced point that was removed; the handle pairs with
        /// UnregisterFromSilentPointRemoved.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_RegisterToSilentPointRemoved(int id, SilentPointRemovedCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Releases the PointSilenced registration by its handle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_UnregisterFromPointSilenced(int id, IntPtr hCallback);

        /// <summary>
        /// Releases the PointRevived registration by its handle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_UnregisterFromPointRevived(int id, IntPtr hCallback);

        /// <summary>
        /// Releases the SilentPointRemoved registration by its handle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_UnregisterFromSilentPointRemoved(int id, IntPtr hCallback);

        /// <summary>
        /// The delay is a 64-bit Int64, the only such parameter here, so it must not be narrowed to
        /// int. The third argument is a session manager id, which ties this call to a manager
        /// created through xnvSessionManager_Create.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointArea_RemoveSilent(int id, Int64 nDelay, int sessionManagerId);


        // PointDenoiser.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_Create(float fDistanceThreshold, string strName);

        /// <summary>
        /// Releases a denoiser; its threshold was fixed at Create and can be changed through the
        /// calls below.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_Destroy(Int32 id);
    
        /// <summary>
        /// Reads the distance threshold given at Create or set later.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_GetDistanceThreshold(int id, out float pfDistanceThreshold);

        /// <summary>
        /// Sets the threshold first given to Create.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_SetDistanceThreshold(int id, float fDistanceThreshold);

        /// <summary>
        /// Reads one of the two ratio values; each ratio has its own Get and Set.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_GetCloseRatio(int id, out float pfCloseRatio);

        /// <summary>
        /// Reads the far ratio.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_GetFarRatio(int id, out float pfFarRatio);

        /// <summary>
        /// Writes the close ratio.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_SetCloseRatio(int id, float fCloseRatio);

        /// <summary>
        /// Writes the far ratio.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointDenoiser_SetFarRatio(int id, float fFarRatio);


        // CircleDetector.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_Create(string strName);

        /// <summary>
        /// Releases a circle detector by id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_Destroy(Int32 id);

        /// <summary>
        /// The callback gets a float count, a confidence flag and the circle by reference. The
        /// delegate must stay referenced until UnregisterFromCircle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_RegisterToCircle(Int32 id, CircleCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The callback gets the last value and a NoCircleReason enum, which crosses as its
        /// underlying integer.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_RegisterToNoCircle(int id, NoCircleCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterToCircle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_UnregisterFromCircle(int id, IntPtr hCB);

        /// <summary>
        /// Takes the handle written by RegisterToNoCircle.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_UnregisterFromNoCircle(int id, IntPtr hCB);

        /// <summary>
        /// Clears the detector's state without destroying it, so the id and its registrations stay
        /// valid.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_Reset(int id);

        /// <summary>
        /// The first of seven setters; each has a matching getter below in the same order, so they
        /// can be checked as pairs.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetMinimumPoints(int id, int nMinimumPoints);

        /// <summary>
        /// Sets a float radius setting.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetCloseToExistingRadius(int id, float fCloseToExistingRadius);

        /// <summary>
        /// Sets a float tolerance.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetCloseEnough(int id, float fCloseEnough);

        /// <summary>
        /// Sets the lower of two radius bounds; SetMaxRadius sets the upper one.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetMinRadius(int id, float fMinRadius);

        /// <summary>
        /// Sets the upper radius bound.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetMaxRadius(int id, float fMaxRadius);

        /// <summary>
        /// Sets a float weight.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetExistingWeight(int id, float fExistingWeight);

        /// <summary>
        /// Sets an integer limit, like SetMinimumPoints and unlike the float setters between them.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_SetMaxErrors(int id, int nMaxErrors);

        /// <summary>
        /// Getters from here on use out slots, so callers don't initialize them but must check the
        /// status.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetMinimumPoints(int id, out int pnMinimumPoints);

        /// <summary>
        /// Reads the value set by SetCloseToExistingRadius.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetCloseToExistingRadius(int id, out float pfCloseToExistingRadius);

        /// <summary>
        /// Reads the value set by SetCloseEnough.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetCloseEnough(int id, out float pfCloseEnough);

        /// <summary>
        /// Reads the lower radius bound.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetMinRadius(int id, out float pfMinRadius);

        /// <summary>
        /// Reads the upper radius bound.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetMaxRadius(int id, out float pfMaxRadius);

        /// <summary>
        /// Reads the weight set by SetExistingWeight.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetExistingWeight(int id, out float pfExistingWeight);

        /// <summary>
        /// Reads the integer limit set by SetMaxErrors.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvCircleDetector_GetMaxErrors(int id, out int pnMaxErrors);


        // PushDetector.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_Create(string strName);

        /// <summary>
        /// Releases a push detector by id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_Destroy(Int32 id);

        /// <summary>
        /// The push callback gets a velocity and an angle as floats plus the cookie; keep the
        /// delegate alive until UnregisterPush.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_RegisterPush(int id, PushCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The stabilized callback gets only a velocity and the cookie.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_RegisterStabilized(int id, StabilizedCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterPush.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_UnregisterPush(int id, IntPtr handle);

        /// <summary>
        /// Takes the handle written by RegisterStabilized.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_UnregisterStabilized(int id, IntPtr handle);

        /// <summary>
        /// Clears detection state; registrations and settings are separate calls.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_Reset(int id);

        /// <summary>
        /// The push settings come in immediate and previous sets of velocity, duration and offset,
        /// plus two angles and two stable settings; each getter below has a setter with the same
        /// suffix.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushImmediateMinimumVelocity(int id, out float pfVelocity);

        /// <summary>
        /// Durations and offsets are ints, while velocities and angles are floats, so each Get has
        /// to be paired with a variable of the matching type.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushImmediateDuration(int id, out int pnDuration);

        /// <summary>
        /// Reads the immediate offset as an int.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushImmediateOffset(int id, out int pnOffset);

        /// <summary>
        /// Start of the previous set, which mirrors the immediate set's three values.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushPreviousMinimumVelocity(int id, out float pfVelocity);

        /// <summary>
        /// Reads the previous duration as an int.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushPreviousDuration(int id, out int pnDuration);

        /// <summary>
        /// Reads the previous offset as an int.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushPreviousOffset(int id, out int pnOffset);

        /// <summary>
        /// Reads the maximum angle between the immediate motion and Z.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushMaximumAngleBetweenImmediateAndZ(int id, out float pfAngle);

        /// <summary>
        /// Reads the minimum angle between the immediate and previous motion.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetPushMinimumAngleBetweenImmediateAndPrevious(int id, out float pfAngle);

        /// <summary>
        /// Reads the stable maximum velocity used for the stabilized event.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetStableMaximumVelocity(int id, out float pfVelocity);

        /// <summary>
        /// Reads the stable duration as an int.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_GetStableDuration(int id, out int pnDuration);

        /// <summary>
        /// The setters follow, in the same order as the getters above.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushImmediateMinimumVelocity(int id, float fVelocity);

        /// <summary>
        /// Writes the immediate duration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushImmediateDuration(int id, int nDuration);

        /// <summary>
        /// Writes the immediate offset.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushImmediateOffset(int id, int nOffset);

        /// <summary>
        /// Writes the previous minimum velocity.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushPreviousMinimumVelocity(int id, float fVelocity);

        /// <summary>
        /// Writes the previous duration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushPreviousDuration(int id, int nDuration);

        /// <summary>
        /// Writes the previous offset.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushPreviousOffset(int id, int nOffset);

        /// <summary>
        /// Writes the maximum angle to Z.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushMaximumAngleBetweenImmediateAndZ(int id, float fAngle);

        /// <summary>
        /// Writes the minimum angle between immediate and previous motion.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetPushMinimumAngleBetweenImmediateAndPrevious(int id, float fAngle);

        /// <summary>
        /// Writes the stable maximum velocity.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetStableMaximumVelocity(int id, float fVelocity);

        /// <summary>
        /// Writes the stable duration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPushDetector_SetStableDuration(int id, int nDuration);


        // SelectableSlider1D.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_Create(int nCount, float fBorderWidth, Axis axis, bool bRecenter, float fHysteresisRatio, float fPrimarySliderSize, float fFirstValue, string strName);

        /// <summary>
        /// Releases a 1D slider. Its Create call passes the Axis enum as its underlying integer,
        /// bRecenter as a 4-byte BOOL, and the remaining numbers by value in declaration order, so
        /// their order must match the native prototype.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_Destroy(Int32 id);

        /// <summary>
        /// The hover callback receives only the item index; the registration follows the cookie and
        /// handle pattern.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_RegisterItemHover(Int32 id, ItemHover1DCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The select callback adds a Direction enum to the item index.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_RegisterItemSelect(Int32 id, ItemSelect1DCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Registers the scroll callback, which gets a float value.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_RegisterScroll(Int32 id, Scroll1DCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Registers the value change callback, which also gets a float value.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_RegisterValueChange(Int32 id, ValueChange1DCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The off-axis callback gets only a Direction.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_RegisterOffAxisMovement(Int32 id, OffAxisMovement1DCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Each of these five unregister calls takes the handle written by the register call with
        /// the same suffix.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_UnregisterItemHover(Int32 id, IntPtr handle);

        /// <summary>
        /// Releases the ItemSelect registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_UnregisterItemSelect(Int32 id, IntPtr handle);

        /// <summary>
        /// Releases the Scroll registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_UnregisterScroll(Int32 id, IntPtr handle);

        /// <summary>
        /// Releases the ValueChange registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_UnregisterValueChange(Int32 id, IntPtr handle);

        /// <summary>
        /// Releases the OffAxisMovement registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_UnregisterOffAxisMovement(Int32 id, IntPtr handle);

        /// <summary>
        /// Moves the slider to a center point passed by reference.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_Reposition(Int32 id, ref Point3D pCenter);

        /// <summary>
        /// ref lets native code fill the caller's Point3D, so the caller must initialize it first.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_GetCenter(Int32 id, ref Point3D pCenter);

        /// <summary>
        /// Reads the item count through an out int.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_GetItemCount(Int32 id, out int pnItems);

        /// <summary>
        /// Changes the item count first given to Create.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_SetItemCount(Int32 id, int nItems);

        /// <summary>
        /// Reads the border width.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_GetBorderWidth(Int32 id, out float pfWidth);

        /// <summary>
        /// Writes the border width.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_SetBorderWidth(Int32 id, float fWidth);

        /// <summary>
        /// Reads the slider size.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_GetSliderSize(Int32 id, out  float pfSliderSize);

        /// <summary>
        /// Writes the slider size.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_SetSliderSize(Int32 id, float fSliderSize);

        /// <summary>
        /// bReport crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_SetValueChangeOnOffAxis(Int32 id, bool bReport);

        /// <summary>
        /// Reads the same flag back through an out bool.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_GetValueChangeOnOffAxis(Int32 id, out bool pbReport);

        /// <summary>
        /// Writes the hysteresis ratio first given to Create.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_SetHysteresisRatio(Int32 id, float fRatio);

        /// <summary>
        /// Reads the hysteresis ratio.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider1D_GetHysteresisRatio(Int32 id, out float pfRatio);


        // SelectableSlider2D.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_Create(int nXItems, int nYItems, float fSliderSizeX, float fSliderSizeY, float fBorderWidth, string strName);

        /// <summary>
        /// Releases a 2D slider. Its Create call takes the X and Y item counts and sizes by value,
        /// then the border width and an ANSI name.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_Destroy(Int32 id);

        /// <summary>
        /// Hover reports both grid indices, X then Y.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_RegisterItemHover(Int32 id, ItemHover2DCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The scroll callback gets an X and a Y float.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_RegisterScroll(Int32 id, Scroll2DCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The value change callback also gets an X and a Y float.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_RegisterValueChange(Int32 id, ValueChange2DCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The select callback adds a Direction to the two indices.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_RegisterItemSelect(Int32 id, ItemSelect2DCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The off-axis callback gets only a Direction.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_RegisterOffAxisMovement(Int32 id, OffAxisMovement2DCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The five unregister calls each take the handle from the matching 2D register call.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_UnregisterItemHover(Int32 id, IntPtr hCB);

        /// <summary>
        /// Releases the Scroll registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_UnregisterScroll(Int32 id, IntPtr hCB);

        /// <summary>
        /// Releases the ValueChange registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_UnregisterValueChange(Int32 id, IntPtr hCB);

        /// <summary>
        /// Releases the ItemSelect registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_UnregisterItemSelect(Int32 id, IntPtr hCB);

        /// <summary>
        /// Releases the OffAxisMovement registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_UnregisterOffAxisMovement(Int32 id, IntPtr hCB);

        /// <summary>
        /// Moves the 2D slider to a center point passed by reference.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_Reposition(Int32 id, ref Point3D pCenter);

        /// <summary>
        /// The caller initializes the Point3D, and native code overwrites it.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetCenter(Int32 id, ref Point3D pCenter);

        /// <summary>
        /// Returns both axis sizes at once through two out floats.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetSliderSize(Int32 id, out float pfSliderXSize, out float pfSliderYSize);

        /// <summary>
        /// Sets both axis sizes in one call.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetSliderSize(Int32 id, float fSliderXSize, float fSliderYSize);

        /// <summary>
        /// X and Y counts are read separately, while SetItemCount below writes both.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetItemXCount(Int32 id, out int pnItemsX);

        /// <summary>
        /// Reads the Y item count.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetItemYCount(Int32 id, out int pnItemsY);

        /// <summary>
        /// Sets both counts at once; the two calls below set one axis each.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetItemCount(Int32 id, int nItemXCount, int nItemYCount);

        /// <summary>
        /// Changes only the X count.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetItemXCount(Int32 id, int nItemXCount);

        /// <summary>
        /// Changes only the Y count.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetItemYCount(Int32 id, int nItemYCount);

        /// <summary>
        /// bReport crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetValueChangeOnOffAxis(Int32 id, bool bReport);

        /// <summary>
        /// Reads the off-axis reporting flag back.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetValueChangeOnOffAxis(Int32 id, out bool pbReport);

        /// <summary>
        /// Reads the border width.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetBorderWidth(Int32 id, out float pfWidth);

        /// <summary>
        /// Writes the border width.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetBorderWidth(Int32 id, float fWidth);

        /// <summary>
        /// Writes the hysteresis ratio.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_SetHysteresisRatio(Int32 id, float fRatio);

        /// <summary>
        /// Reads the hysteresis ratio.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSelectableSlider2D_GetHysteresisRatio(Int32 id, out float pfRatio);


        // SteadyDetector.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_Create(Int32 nCooldownFrames, Int32 nDetectionDuration, float fMaximumAllowedVelocity, string strName);

        /// <summary>
        /// Releases a steady detector. Its Create call takes two Int32 frame-based settings and a
        /// float velocity by value.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_Destroy(Int32 id);

        /// <summary>
        /// The steady callback gets an Int32 id and a float standard deviation.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_RegisterSteady(int id, SteadyCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterSteady.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_UnregisterSteady(int id, IntPtr hCB);

        /// <summary>
        /// Same pattern for the not-steady event.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_RegisterNotSteady(int id, NotSteadyCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterNotSteady.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_UnregisterNotSteady(int id, IntPtr hCB);

        /// <summary>
        /// Clears state without touching settings or registrations.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_Reset(int id);

        /// <summary>
        /// Reads the detection duration first given to Create.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_GetDetectionDuration(int id, out Int32 pnDuration);

        /// <summary>
        /// Writes the detection duration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_SetDetectionDuration(int id, Int32 nDuration);

        /// <summary>
        /// The steady and not-steady thresholds are two separate floats, each with its own Get and
        /// Set.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_GetMaximumStdDevForSteady(int id, out float pfStdDev);

        /// <summary>
        /// Writes the steady threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_SetMaximumStdDevForSteady(int id, float fStdDev);

        /// <summary>
        /// Reads the not-steady threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_GetMinimumStdDevForNotSteady(int id, out float pfStdDev);

        /// <summary>
        /// Writes the not-steady threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSteadyDetector_SetMinimumStdDevForNotSteady(int id, float fStdDev);


        // SwipeDetector.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_Create(bool bUseSteadyBeforeSwipe, string strName);

        /// <summary>
        /// Releases a swipe detector. Its Create call takes bUseSteadyBeforeSwipe as a 4-byte BOOL,
        /// and SetUseSteady below can change it.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_Destroy(Int32 id);

        /// <summary>
        /// Clears detection state only.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_Reset(int id);

        /// <summary>
        /// The four directional registrations share the SwipeCB signature, so the callback itself
        /// cannot tell the direction unless each registration gets its own delegate or cookie.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_RegisterSwipeUp(int id, SwipeCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Down counterpart; its handle goes only to UnregisterSwipeDown.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_RegisterSwipeDown(int id, SwipeCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Left counterpart; its handle goes only to UnregisterSwipeLeft.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_RegisterSwipeLeft(int id, SwipeCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Right counterpart; its handle goes only to UnregisterSwipeRight.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_RegisterSwipeRight(int id, SwipeCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The general form passes the Direction to one callback, in place of four directional
        /// registrations.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_RegisterSwipe(int id, GeneralSwipeCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Each unregister call takes the handle from the register call of the same direction.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_UnregisterSwipeUp(int id, IntPtr handle);

        /// <summary>
        /// Releases the down registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_UnregisterSwipeDown(int id, IntPtr handle);

        /// <summary>
        /// Releases the left registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_UnregisterSwipeLeft(int id, IntPtr handle);

        /// <summary>
        /// Releases the right registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_UnregisterSwipeRight(int id, IntPtr handle);

        /// <summary>
        /// Releases the general swipe registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_UnregisterSwipe(int id, IntPtr handle);

        /// <summary>
        /// Writes the speed threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetMotionSpeedThreshold(int id, float fThreshold);

        /// <summary>
        /// Reads the speed threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetMotionSpeedThreshold(int id, out float pfThreshold);

        /// <summary>
        /// Motion time is an int here, and its getter is declared as Int32, which is the same type.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetMotionTime(int id, int nTime);

        /// <summary>
        /// Reads the motion time.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetMotionTime(int id, out Int32 pnTime);

        /// <summary>
        /// Writes the X angle threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetXAngleThreshold(int id, float fAngle);

        /// <summary>
        /// Reads the X angle threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetXAngleThreshold(int id, out float pfAngle);

        /// <summary>
        /// Writes the Y angle threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetYAngleThreshold(int id, float fAngle);

        /// <summary>
        /// Reads the Y angle threshold.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetYAngleThreshold(int id, out float pfAngle);

        /// <summary>
        /// The steady settings here belong to the swipe detector and are separate from
        /// SteadyDetector's.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetSteadyMaxStdDev(int id, float fStdDev);

        /// <summary>
        /// Reads the steady standard deviation limit.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetSteadyMaxStdDev(int id, out float pfStdDev);

        /// <summary>
        /// Writes the steady duration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetSteadyDuration(int id, int nDuration);

        /// <summary>
        /// Reads the steady duration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetSteadyDuration(int id, out int pnDuration);

        /// <summary>
        /// bUse crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_SetUseSteady(int id, bool bUse);

        /// <summary>
        /// Reads the use-steady flag back.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvSwipeDetector_GetUseSteady(int id, out bool pbUse);


        // WaveDetector.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_Create(string strName);

        /// <summary>
        /// Releases a wave detector.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_Destroy(Int32 id);

        /// <summary>
        /// The wave callback gets only the cookie, so the cookie is the only way to tell
        /// registrations apart.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_RegisterWave(int id, WaveCB pCB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterWave.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_UnregisterWave(int id, IntPtr handle);

        /// <summary>
        /// Clears detection state only.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_Reset(int id);

        /// <summary>
        /// The three wave settings are all ints.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_SetFlipCount(int id, int nFlipCount);

        /// <summary>
        /// Writes the minimum length.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_SetMinLength(int id, int nMinLength);

        /// <summary>
        /// Writes the maximum deviation.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_SetMaxDeviation(int id, int nMaxDeviation);

        /// <summary>
        /// Reads the flip count.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_GetFlipCount(int id, out Int32 pnFlipCount);

        /// <summary>
        /// Reads the minimum length.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_GetMinLength(int id, out Int32 pnMinLength);

        /// <summary>
        /// Reads the maximum deviation.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvWaveDetector_GetMaxDeviation(int id, out Int32 pnMaxDeviation);


        // MessageGenerator.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageGenerator_AddListener(int id, int listener);

        /// <summary>
        /// Both arguments are object ids: the generator first, then the listener being detached.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageGenerator_RemoveListener(int id, int listener);

        /// <summary>
        /// pMessage is a raw pointer of the same type UpdateCB delivers, so a message received
        /// there can be passed on here unchanged.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageGenerator_Generate(int id, IntPtr pMessage);


        // MessageListener.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_Update(int id, IntPtr pMessage);

        /// <summary>
        /// Listener registrations follow the same delegate, cookie and handle pattern as the
        /// detectors.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_RegisterActivate(int id, ActivateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Same pattern for the deactivate event.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_RegisterDeactivate(int id, DeactivateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The update callback receives the raw message pointer.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_RegisterUpdate(int id, UpdateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Takes the handle written by RegisterActivate.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_UnregisterActivate(int id, IntPtr hCB);

        /// <summary>
        /// Takes the handle written by RegisterDeactivate.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_UnregisterDeactivate(int id, IntPtr hCB);

        /// <summary>
        /// Takes the handle written by RegisterUpdate.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvMessageListener_UnregisterUpdate(int id, IntPtr hCB);


        // PointControl.h

        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_Create(string strName);

        /// <summary>
        /// Releases a point control by id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_Destroy(Int32 id);

        /// <summary>
        /// The eight point registrations each take their own delegate type, and each handle goes
        /// only to the unregister call of the same name.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPointCreate(int id, PointCreateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The update callback gets the hand context by reference.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPointUpdate(int id, PointUpdateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The destroy callback gets only the point id.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPointDestroy(int id, PointDestroyCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The primary-point create callback gets a second Point3D with the focus point.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPrimaryPointCreate(int id, PrimaryPointCreateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Registers the primary-point update callback.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPrimaryPointUpdate(int id, PrimaryPointUpdateCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The replace callback reports the old id along with the new context.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPrimaryPointReplace(int id, PrimaryPointReplaceCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Registers the primary-point destroy callback.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterPrimaryPointDestroy(int id, PrimaryPointDestroyCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// The no-points callback gets only the cookie.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_RegisterNoPoints(int id, NoPointsCB CB, IntPtr pCookie, ref IntPtr pHandle);

        /// <summary>
        /// Releases the PointCreate registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPointCreate(int id, IntPtr hCB);

        /// <summary>
        /// Releases the PointUpdate registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPointUpdate(int id, IntPtr hCB);

        /// <summary>
        /// Releases the PointDestroy registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPointDestroy(int id, IntPtr hCB);

        /// <summary>
        /// Releases the PrimaryPointCreate registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPrimaryPointCreate(int id, IntPtr hCB);

        /// <summary>
        /// Releases the PrimaryPointUpdate registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPrimaryPointUpdate(int id, IntPtr hCB);

        /// <summary>
        /// Releases the PrimaryPointReplace registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPrimaryPointReplace(int id, IntPtr hCB);

        /// <summary>
        /// Releases the PrimaryPointDestroy registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterPrimaryPointDestroy(int id, IntPtr hCB);

        /// <summary>
        /// Releases the NoPoints registration.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_UnregisterNoPoints(int id, IntPtr hCB);

        /// <summary>
        /// Reads the current primary point id through an out int.
        /// </summary>
        [DllImport(SafeNativeMethods.NITELibraryName)]
        public static extern XnStatus xnvPointControl_GetPrimaryID(int id, out int pnPrimary);


        // Callbacks :
        public delegate void ActivateCB(IntPtr pCookie);
        /// <summary>
        /// None of these delegates carries an UnmanagedFunctionPointer attribute, so the runtime
        /// uses its default calling convention; the position arrives by reference from the native
        /// side.
        /// </summary>
        public delegate void SessionStartCB(ref Point3D position, IntPtr pCookie);
        /// <summary>
        /// Gets only the cookie given at registration.
        /// </summary>
        public delegate void SessionEndCB(IntPtr pCookie);
        /// <summary>
        /// Same cookie-only signature as the other activation callbacks.
        /// </summary>
        public delegate void DeactivateCB(IntPtr pCookie);
        /// <summary>
        /// MarshalAs LPStr turns the native char pointer into a managed string copy. UserCxt is in
        /// the position where the other callbacks take pCookie.
        /// </summary>
        public delegate void SessionFocusProgressCB
        (
            [MarshalAs(UnmanagedType.LPStr)]
            string strFocus,
            ref Point3D ptPosition,
            XnFloat fProgress,
            IntPtr UserCxt
        );
        /// <summary>
        /// The message stays a raw pointer; nothing here reads it.
        /// </summary>
        public delegate void UpdateCB(IntPtr message, IntPtr pCookie);
        /// <summary>
        /// bConfident arrives as a 4-byte BOOL, and the circle struct comes by reference.
        /// </summary>
        public delegate void CircleCB(XnFloat fTimes, bool bConfident, ref Circle circle, IntPtr pCookie);
        /// <summary>
        /// The reason enum is read from its underlying integer value.
        /// </summary>
        public delegate void NoCircleCB(XnFloat fLastValue, NoCircleReason reason, IntPtr pCookie);
        /// <summary>
        /// Gets only the cookie.
        /// </summary>
        public delegate void NoPointsCB(IntPtr pCookie);
        /// <summary>
        /// Takes two by-reference structs: the hand context and the focus point.
        /// </summary>
        public delegate void PrimaryPointCreateCB(ref HandPointContext pContext, ref Point3D ptFocus, IntPtr pCookie);
        /// <summary>
        /// Gets the updated hand context by reference.
        /// </summary>
        public delegate void PrimaryPointUpdateCB(ref HandPointContext pContext, IntPtr pCookie);
        /// <summary>
        /// The old Int32 id comes before the replacement context.
        /// </summary>
        public delegate void PrimaryPointReplaceCB(Int32 nOldId, ref HandPointContext pContext, IntPtr pCookie);
        /// <summary>
        /// Gets only the destroyed primary id.
        /// </summary>
        public delegate void PrimaryPointDestroyCB(Int32 nID, IntPtr pCookie);
        /// <summary>
        /// Gets the new hand context by reference.
        /// </summary>
        public delegate void PointCreateCB(ref HandPointContext pContext, IntPtr pCookie);
        /// <summary>
        /// Gets the updated hand context by reference.
        /// </summary>
        public delegate void PointUpdateCB(ref HandPointContext pContext, IntPtr pCookie);
        /// <summary>
        /// Gets only the destroyed point id.
        /// </summary>
        public delegate void PointDestroyCB(Int32 nID, IntPtr pCookie);
        /// <summary>
        /// Gets velocity and angle as floats.
        /// </summary>
        public delegate void PushCB(XnFloat fVelocity, XnFloat fAngle, IntPtr pCookie);
        /// <summary>
        /// Gets only a velocity.
        /// </summary>
        public delegate void StabilizedCB(XnFloat fVelocity, IntPtr pCookie);
        /// <summary>
        /// Gets the hovered index.
        /// </summary>
        public delegate void ItemHover1DCB(Int32 nItemIndex, IntPtr pCookie);
        /// <summary>
        /// Gets the selected index plus a Direction.
        /// </summary>
        public delegate void ItemSelect1DCB(Int32 nItemIndex, Direction direction, IntPtr pCookie);
        /// <summary>
        /// Gets the scroll value.
        /// </summary>
        public delegate void Scroll1DCB(float fScrollValue, IntPtr pCookie);
        /// <summary>
        /// Gets the new value.
        /// </summary>
        public delegate void ValueChange1DCB(float fValue, IntPtr pCookie);
        /// <summary>
        /// Gets a Direction.
        /// </summary>
        public delegate void OffAxisMovement1DCB(Direction dir, IntPtr pCookie);
        /// <summary>
        /// Gets X and Y indices in that order.
        /// </summary>
        public delegate void ItemHover2DCB(Int32 nXIndex, Int32 nYIndex, IntPtr pCookie);
        /// <summary>
        /// Gets X and Y indices, then a Direction.
        /// </summary>
        public delegate void ItemSelect2DCB(Int32 nXIndex, Int32 nYIndex, Direction eDir, IntPtr pCookie);
        /// <summary>
        /// Gets X then Y scroll values.
        /// </summary>
        public delegate void Scroll2DCB(float fXValue, float fYValue, IntPtr pCookie);
        /// <summary>
        /// Gets X then Y values.
        /// </summary>
        public delegate void ValueChange2DCB(float fXValue, float fYValue, IntPtr pCookie);
        /// <summary>
        /// Gets a Direction.
        /// </summary>
        public delegate void OffAxisMovement2DCB(Direction eDir, IntPtr pCookie);
        /// <summary>
        /// Gets the silenced point id.
        /// </summary>
        public delegate void PointSilencedCB(Int32 nID, IntPtr pCookie);
        /// <summary>
        /// Gets the revived point id.
        /// </summary>
        public delegate void PointRevivedCB(Int32 nID, IntPtr pCookie);
        /// <summary>
        /// Gets the removed point id.
        /// </summary>
        public delegate void SilentPointRemovedCB(Int32 nID, IntPtr pCookie);
        /// <summary>
        /// Gets an id and a float standard deviation.
        /// </summary>
        public delegate void SteadyCB(Int32 id, XnFloat fStdDev, IntPtr pCookie);
        /// <summary>
        /// Same signature as SteadyCB.
        /// </summary>
        public delegate void NotSteadyCB(Int32 id, XnFloat fStdDev, IntPtr pCookie);
        /// <summary>
        /// Shared by all four directional swipe registrations.
        /// </summary>
        public delegate void SwipeCB(float fVelocity, float fAngle, IntPtr pCookie);
        /// <summary>
        /// Direction comes first, ahead of velocity and angle.
        /// </summary>
        public delegate void GeneralSwipeCB(Direction dir, float fVelocity, float fAngle, IntPtr pCookie);
        /// <summary>
        /// Gets only the cookie.
        /// </summary>
        public delegate void WaveCB(IntPtr pCookie);
    }
}
