using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace NorviMex.Tests
{
  /// <summary>
  /// Drives windows as a user would, from a timer on the thread's message loop.
  /// </summary>
  static class Ui
  {
    /// <summary>
    /// Runs the context with the steps, 100 ms apart, each on a timer of its own, which is set
    /// before the step runs: a step may open a modal window, and the next steps run inside it.
    /// Fails with a step's exception, or when the context has not ended 10 s after the last step.
    /// </summary>
    public static void Run(ApplicationContext context, params Action[] steps)
    {
      Exception failure = null;
      var timers = new List<Timer>();
      Action<int> schedule = null;
      schedule = i =>
      {
        var timer = new Timer { Interval = i < steps.Length ? 100 : 10000 };
        timers.Add(timer);
        timer.Tick += (sender, e) =>
        {
          timer.Stop();
          if (failure != null)
          {
            return;
          }
          try
          {
            if (i == steps.Length)
            {
              throw new TimeoutException("the window did not close");
            }
            schedule(i + 1);
            steps[i]();
          }
          catch (Exception ex)
          {
            failure = ex;
            Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
            context.ExitThread();
          }
        };
        timer.Start();
      };
      schedule(0);
      Application.Run(context);
      timers.ForEach(timer => timer.Dispose());
      if (failure != null)
      {
        ExceptionDispatchInfo.Capture(failure).Throw();
      }
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>
    /// Raises an event through the control's protected On method, e.g. OnClick or OnLeave.
    /// </summary>
    public static void Raise(object control, string method, object args = null)
    {
      control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { args ?? EventArgs.Empty });
    }

    public static T OpenForm<T>() where T : Form
    {
      return Application.OpenForms.OfType<T>().Single();
    }

    /// <summary>
    /// Closes the open message box and gives its text.
    /// </summary>
    public static string CloseMessageBox()
    {
      Form box = Application.OpenForms.Cast<Form>().Single(form => form.GetType().Name == "MessageBoxForm");
      string text = Field<string>(box, "msgbox_text");
      box.Close();
      return text;
    }
  }
}
