/// <summary>
/// Object that can be reused from a pool and reset, with or without an argument.
/// </summary>
public interface IPoolObject
{
	//对象是否处于激活状态
	bool Active();

	//obj：重置对象时传入的参数
	//对象重置时调用该方法
	bool Reset(object obj);

	bool Reset();
}
