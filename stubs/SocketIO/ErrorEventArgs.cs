// Stand-in for SocketIOClient.ErrorEventArgs (the socket.io client library): speakSys only names it as the
// argument type of its socket error handlers.
using System;

namespace SocketIOClient
{
    public class ErrorEventArgs : EventArgs
    {
    }
}
