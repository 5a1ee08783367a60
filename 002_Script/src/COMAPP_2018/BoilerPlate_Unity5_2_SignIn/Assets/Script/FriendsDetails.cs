public class FriendsDetails
{
}
