/// <summary>
/// Video2D comes first: it is the surface type the player starts in.
/// </summary>
public enum VideoSurfaceType
{
    Video2D,
    Video360
}
