// 只在 using 中出现的命名空间
namespace Howin { }
namespace ItemStore { }
namespace GameData { }
namespace GameUtil { }
