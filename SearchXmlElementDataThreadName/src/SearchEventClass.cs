/*
 * Raises two kinds of search notification to subscribers: one per found item (a message and an id)
 * and one when the search ends (a total count). Callers use NotifySearched or NotifySearchFinish,
 * which wrap their arguments in an EventArgs object and pass it to a virtual On… method. That
 * method invokes the matching delegate field. Subscriptions change those fields through explicit
 * event accessors.
 */
using System;
using System.Runtime.CompilerServices;

namespace SearchXmlElementDataThreadName
{
  /// <summary>
  /// 搜索事件参数
  /// </summary>
  public class SearchEventArgs : EventArgs
  {
    public string Message;
    public long id;
  }

  /// <summary>
  /// 搜索结束事件参数
  /// </summary>
  public class SearchFinishEventArgs : EventArgs
  {
    /// <summary>
    /// Holds the count given to NotifySearchFinish unchanged.
    /// </summary>
    public long totalSearchedCount;
  }

  /// <summary>
  /// 搜索事件类
  /// </summary>
  public class SearchEventClass
  {
    public delegate void SearchedEventHandler(object sender, SearchEventArgs e);
    public delegate void SearchFinishedEventHandler(object sender, SearchFinishEventArgs e);

    /// <summary>
    /// Multicast backing delegate for Searched; it is null while nobody is subscribed, hence the
    /// null checks before invoking.
    /// </summary>
    private SearchedEventHandler m_eventHandler; // 内部成员
    private SearchFinishedEventHandler m_finished_eventHandler; // 内部成员
    /// <summary>
    /// 事件声明 - 通知搜索成功
    /// </summary>
    public event SearchedEventHandler Searched
    {
      // Synchronized makes add and remove lock on this instance. Because += builds a new combined
      // delegate and stores it back, concurrent subscriptions could otherwise overwrite each
      // other.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_eventHandler += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_eventHandler -= value;
      }
    }

    /// <summary>
    /// 事件声明 - 通知搜索结束
    /// </summary>
    public event SearchFinishedEventHandler SearchFinished
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        m_finished_eventHandler += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        m_finished_eventHandler -= value;
      }
    }

    /// <summary>
    /// 通知搜索成功
    /// </summary>
    /// <param name="packet">搜索结果状态</param>
    /// <param name="itemId">搜索对应的包的ID</param>
    public void NotifySearched(string packet, long itemId)
    {
      SearchEventArgs e = new SearchEventArgs();
      e.Message = packet;
      e.id = itemId;

      // Virtual hook, so a subclass can inspect or suppress the notification before handlers see
      // it.
      OnNotifySearched(e);
    }

    /// <summary>
    /// 通知搜索结束
    /// </summary>
    /// <param name="totalSearchedCount">搜索出来的总个数</param>
    public void NotifySearchFinish(long totalSearchedCount)
    {
      SearchFinishEventArgs e = new SearchFinishEventArgs();
      e.totalSearchedCount = totalSearchedCount;

      OnNotifySearchFinish(e);
    }

    /// <summary>
    /// 通知搜索成功
    /// </summary>
    /// <param name="e">事件参数</param>
    protected virtual void OnNotifySearched(SearchEventArgs e)
    {
      if (m_eventHandler != null)
      {
        // Handlers run synchronously on the caller's thread in subscription order. An exception
        // skips the remaining handlers and propagates out of NotifySearched.
        m_eventHandler(this, e);
      }
    }

    /// <summary>
    /// 通知搜索结束
    /// </summary>
    /// <param name="e">事件参数</param>
    protected virtual void OnNotifySearchFinish(SearchFinishEventArgs e)
    {
      if (m_finished_eventHandler != null)
      {
        // Same invocation rules as OnNotifySearched, for the SearchFinished subscribers.
        m_finished_eventHandler(this, e);
      }
    }
  }
}
