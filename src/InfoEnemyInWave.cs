	/// <summary>
	/// Record of one enemy entry in a wave as parsed from listEnemys: enemy id, amount, position
	/// index, level, and hit-point and speed scale factors.
	/// </summary>
	public class InfoEnemyInWave{


		public int idE;
		public int amount;
		public int indexPosition;

	    public int level;
		public float scaleHp;
		public float scaleSpeed;



	public InfoEnemyInWave (int idE , int amount, int indexPosition, int level, float scaleHp, float scaleSpeed) {

		 this.idE = idE ;
		 this.amount = amount ;
		 this.indexPosition = indexPosition ;

		 this.level = level ;
		 this.scaleHp = scaleHp ;
		 this.scaleSpeed = scaleSpeed ;


		}

	}
