/// <summary>
/// Record of one text entry: an id and six strings, stored in the order the parser passes them.
/// </summary>
public class infoTextConten{


	public int id;
	public string s0;
	public string s1;
	public string s2;
	public string s3;
	public string s4;
	public string s5;



	public infoTextConten(int id, string s0, string s1, string s2, string s3, string s4, string s5){

		this.id = id;
		this.s0 = s0;
		this.s1 = s1;
		this.s2 = s2;
		this.s3 = s3;
		this.s4 = s4;
		this.s5 = s5;

	}

}
