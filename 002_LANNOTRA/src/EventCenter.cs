/*
 * Holds the static events that library code raises and forms subscribe to. Each raiser checks for
 * subscribers first, so raising with none does nothing. Handlers run on the caller's thread before
 * the raiser returns. Raise and UpdateAddress are public so forms such as ComportOption can use
 * them; the other raisers are internal to the library.
 */
using System;
namespace LANNOTRA
{
    /// <summary>
    /// The library's events, raised where its work happens and subscribed by the forms.
    /// </summary>
    public static class EventCenter
    {
        public delegate void SearchingProgressHandler(CIO io);
        public delegate void IOFoundEventHandler(CIO io);
        public delegate void ChangeAddressHandler(byte aa);
        public delegate void ExceptionHandler(string message, string source);
        public delegate void FormActivatedHandler(string id);
        /// <summary>
        /// grade 0: command sent, 1: reply received, 4: error
        /// </summary>
        public delegate void ConfigEventHandler(int grade, string title, string message);

        public static event SearchingProgressHandler SearchingEvent;
        public static event IOFoundEventHandler FindIOEvent;
        public static event ChangeAddressHandler updateAddressEvent;
        public static event ExceptionHandler ExceptionEvent;
        public static event FormActivatedHandler FormActivatedEvent;
        /// <summary>
        /// IOAPI raises this through Config for every command it sends and for every reply or error
        /// it ends with.
        /// </summary>
        public static event ConfigEventHandler doConfigEvent;

        public static void Raise(string message, string source)
        {
            if (ExceptionEvent != null) ExceptionEvent(message, source);
        }
        /// <summary>
        /// A module screen changed the module's address.
        /// </summary>
        public static void UpdateAddress(byte aa)
        {
            if (updateAddressEvent != null) updateAddressEvent(aa);
        }
        /// <summary>
        /// Raised before each address or slot is probed; a handler that clears the search, for
        /// example through CloseCom, stops it before the question is sent.
        /// </summary>
        internal static void Searching(CIO io)
        {
            if (SearchingEvent != null) SearchingEvent(io);
        }
        internal static void FindIO(CIO io)
        {
            if (FindIOEvent != null) FindIOEvent(io);
        }
        internal static void FormActivated(string id)
        {
            if (FormActivatedEvent != null) FormActivatedEvent(id);
        }
        /// <summary>
        /// Grade 0 comes before the frame is written, and grade 1 or 4 after the command ends.
        /// </summary>
        internal static void Config(int grade, string title, string message)
        {
            if (doConfigEvent != null) doConfigEvent(grade, title, message);
        }
    }
}
