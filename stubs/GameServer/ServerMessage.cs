// Part of the game-server stand-in (see MamutServer): a message between players as the server keeps it.
namespace GameServer
{
    /// <summary>A message between players as the server keeps it.</summary>
    public class ServerMessage
    {
        public string Id;
        public string SenderId;
        public string ReceiverId;
        public int Type;
        public int State;
        public string Body;
    }
}
