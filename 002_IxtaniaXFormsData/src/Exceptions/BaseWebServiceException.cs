/*
 * Base for exceptions built from a web service control block, taking the message from
 * Des_Resultado; the capture form also keeps redirect data.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Exceptions {
  public abstract class BaseWebServiceException : Exception {

    /// <summary>
    /// Redireccion stays null with this constructor, and a null control throws.
    /// </summary>
    protected BaseWebServiceException(ControlData control) : base (control.Des_Resultado) {
      Control = control;
    }

    protected BaseWebServiceException(CaptureControlData captureControl) : base (captureControl.Control.Des_Resultado) {
      Control = captureControl.Control;
      Redireccion = captureControl.Redireccion;
    }

    public RedirectData Redireccion { get; private set; }
    public ControlData Control { get; private set; }
  }
}
