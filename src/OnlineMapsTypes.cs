/*
 * Collects the enums that set up the map component and report its state. They cover alignment,
 * buffer, query and tile statuses, camera adjustment, marker display and tooltips, projection, map
 * provider, tile source, render target, redraw, drawing and zoom modes, and the RWTConnector
 * modes. The file holds only enums, with no state or methods. Every enum except
 * OnlineMapsProviderEnum takes its values from 0 in declaration order.
 */
using System;

/// <summary>
/// Align
/// </summary>
public enum OnlineMapsAlign
{
    TopLeft,
    Top,
    TopRight,
    Left,
    Center,
    Right,
    BottomLeft,
    Bottom,
    BottomRight,
}

/// <summary>
/// Buffer processing statuses
/// </summary>
public enum OnlineMapsBufferStatus
{
    wait, working, complete, start, disposed
}

/// <summary>
/// Adjust camera mode
/// </summary>
public enum OnlineMapsCameraAdjust
{
    maxElevationInArea,
    centerPointElevation,
}

public enum OnlineMapsEvents
{
    changedPosition, changedZoom, 
}

public enum OnlineMapsLocationServiceMarkerType
{
    twoD, threeD
}

public enum OnlineMapsMarker2DMode
{
    flat,
    billboard
}

/// <summary>
/// Position range type
/// </summary>
public enum OnlineMapsPositionRangeType
{
    center, border
}

/// <summary>
/// Projection
/// </summary>
public enum OnlineMapsProjectionEnum
{
    sphericalMercator,
    wgs84Mercator
}

/// <summary>
/// Providers enum
/// </summary>
public enum OnlineMapsProviderEnum
{
    arcGis,
    google,
    nokia,
    mapQuest,
    virtualEarth,
    openStreetMap,
    sputnik,
    aMap,
    /// <summary>
    /// custom is pinned at 999, apart from the built-in providers, which run from arcGis at 0 to
    /// aMap at 7.
    /// </summary>
    custom = 999
}

public enum OnlineMapsQueryStatus
{
    downloading, success, error, disposed
}

public enum OnlineMapsRedrawType
{
    full, area, move, none
}

public enum OnlineMapsRWTConnectorMode
{
    markerOnPosition, centerOnPosition
}

public enum OnlineMapsRWTConnectorPositionMode
{
    transform, coordinates, scenePosition
}

public enum OnlineMapsShowMarkerTooltip
{
    onHover,
    onPress,
    always,
    none,
}

public enum OnlineMapsSource
{
    Online,
    Resources,
    ResourcesAndOnline
}

public enum OnlineMapsTarget
{
    texture,
    tileset
}

/// <summary>
/// Tile statuses
/// </summary>
public enum OnlineMapsTileStatus
{
    /// <summary>
    /// With default numbering, none is 0, so a new or unset status reads as none.
    /// </summary>
    none, loading, loaded, loadedFromCache, error, disposed
}

public enum OnlineMapsTilesetCheckMarker2DVisibility
{
    pivot, bounds
}

public enum OnlineMapsTilesetDrawingMode
{
    meshes, overlay
}

public enum OnlineMapsZoomMode
{
    target, center
}
