/*
 * An evolution recipe: an equip_id and level plus a list of string material rows.
 */
using System.Collections.Generic;
public struct StructEvolutionaryRecipe
{
	public string equip_id;
	public string equip_level;
    public List<StructEvolutionaryRecipeDetail> evolution;
}

public struct StructEvolutionaryRecipeDetail
{
	public string mat_equip_id;
	public string mat_equip_level;
	public string mat_equip_amount;
}
