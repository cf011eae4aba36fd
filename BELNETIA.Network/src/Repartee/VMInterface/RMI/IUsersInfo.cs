/*
 * Lists subscribers and guests, and sets or gets the user greeting using a short ID and a long
 * time.
 */
using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface IUsersInfo
    {
        List<Subscriber> AllSubscribers { get;}
        List<Guest> AllGuests { get;}

        short SetUserGreeting(short greetingID, long greetingTime);
        short GetUserGreeting();
    }
}
