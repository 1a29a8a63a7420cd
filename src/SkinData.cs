/*
 * A DataHandler of Skin entries that adds no members of its own.
 */
using Game;

public class SkinData : DataHandler<Skin>
{
    public SkinData():base()
    {

    }
}
