namespace GooglePlayGames.BasicApi
{

  public enum VideoQualityLevel
  {
    // Unknown value.
    Unknown = -1,

    // The video is a normal-quality, interlaced, mobile-resolution video
    SD = 0,

    // The video is a HD video. This is recommended for devices capable of playback at least
    // mobile-resolution 720-progressive (60 frames/second) video.
    HD = 1,

    // The video is an extremely high quality video, at least 1080 30-frame/second.
    XHD = 2,

    // The video is FullHD format (like XHD but @60 fps)
    FullHD = 3,
  }

  public enum VideoCaptureOverlayState
  {
    // Unknown state; usually indicates an error.
    Unknown = -1,

    // The overlay is visible to the player, allowing them to pick video capture options.
    Shown = 1,

    // The recording has begun
    Started = 2,

    // The recording has stopped
    Stopped = 3,

    // The overlay has been dismissed
    Dismissed = 4,
  }

  public enum VideoCaptureMode
  {
    // Capture mode might be unknown if recording is off, or if we could not determine the current
    // state for some reason.
    Unknown = -1,

    // Capture to a file.
    File = 0,

    // Streaming mode.
    Stream = 1,
  }
}
