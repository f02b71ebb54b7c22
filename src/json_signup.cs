/// <summary>
/// Reply of the login server's sign-up, passed with the SIGNUP_OK event.
/// </summary>
public class json_signup
{
}
