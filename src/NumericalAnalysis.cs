/*
 * Damage is the attacker's Atk plus a property bonus that applies only on stage type 2 and never
 * to objects tagged Enemy.
 */
using UnityEngine;

public class NumericalAnalysis : MonoBehaviour {
	public static float Damage(SpriteInformation self,SpriteInformation other){//逐个计算
		if(self==null||other==null){
			return 0;
		}
		float total=self.Atk;
		if(RankManager.StageType==2){
			// Properties index the table from 1. Atk 100 becomes 130 if self's property beats the
			// other's, 70 if the reverse, and 100 otherwise.
			if(PropertiesTableClass.Table[self.Properties-1,other.Properties-1]==1){//克制
				total*=0.3f;
			}
			else if(PropertiesTableClass.Table[other.Properties-1,self.Properties-1]==1){
				total*=-0.3f;
			}
			else{
				total=0;
			}
		}
		else{
			total=0;
		}
		if(self.gameObject.tag=="Enemy"){//怪物加成
			total=0;//取消怪物的技能加成
		}
		return self.Atk+total;
	}
}
