namespace MiraLor
{
    public abstract class MSFactoryCreater
    {
    }
}
