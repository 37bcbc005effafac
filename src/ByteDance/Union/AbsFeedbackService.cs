/*
 * Defines a feedback service contract: an abstract open call, plus static callbacks that report
 * open errors, open success and close.
 */
using System;

namespace ByteDance.Union
{
  public abstract class AbsFeedbackService
  {
    public static Action<int, string> Feedback_Open_OnError;
    public static Action Feedback_Open_Success;
    public static Action<bool> Feedback_Close;

    public abstract void OpenUserFeedback();
  }
}
