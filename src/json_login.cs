/// <summary>
/// Reply of the login server's sign-in; d is made with the object, since the handlers fill it
/// field by field.
/// </summary>
public class json_login
{
	public json_login_data d = new json_login_data();
}
public class json_login_data
{
	public string id;
	public string token;
	public string lastsrv;
}
