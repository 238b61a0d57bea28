/*
 * Declares an asynchronously initialized messenger for the connected user that sends text and
 * reports each new message through MessageAdded.
 */
using System;
using System.Threading.Tasks;
using Renmetor.Modelo;
using Renmetor.ModelView;

namespace Renmetor.Services
{
    public interface ITwilioMessenger
    {
        Task<bool> InitializeAsync(UserLog userConnected);
        void SendMessage(string text);
        Action<Message> MessageAdded { get; set; }
    }
}
