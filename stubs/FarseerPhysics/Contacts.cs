// Stand-in for Farseer Physics (FarseerPhysics.Dynamics.Contacts): the contact type that the
// game's contact callbacks name. No contact is ever made.
namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
    }
}
