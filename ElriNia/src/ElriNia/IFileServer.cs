using System;

namespace ElriNia {
  /// <summary>
  /// public interface for file service hub
  /// </summary>
  public interface IFileServer {
    /// <summary>
    /// return file server utc time (to synchronize time stamps for audio files)
    /// </summary>
    DateTime GetServerTime();

    /// <summary>
    /// cancel request so that it will not be queued
    /// </summary>
    void CancelRequest();

    /// <summary>
    /// the requestor completed operation. old session would be removed
    /// </summary>
    void SetComplete();

    /// <summary>
    /// Two overloads: one takes a FileSession object, the other a string and returns a bool.
    /// </summary>
    void PutFilesRequest(FileSession session);

    bool PutFilesRequest(string sessionInfo);

    /// <summary>
    /// Takes the whole file content as one byte array.
    /// </summary>
    void PutFile(string fileName, byte[] data);

    FileSession GetPendingSession(int id);

    string GetCurrentSession();

    void OnSendFileResponse(bool accept, FileSession session);
  }
}
