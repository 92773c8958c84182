-- EvdeLorScreen: the SQL Server database behind EvdeLor (tables, keys, foreign keys, and the rows
-- the programs cannot run without). It matches the store model DataContext/EvdeLorScreen.ssdl.
-- Run it once in an empty database, e.g.
--   sqlcmd -S <server> -Q "CREATE DATABASE EvdeLorScreen"
--   sqlcmd -S <server> -d EvdeLorScreen -i EvdeLorScreen.sql
SET ANSI_NULLS ON;
SET QUOTED_IDENTIFIER ON;
GO

CREATE TABLE [dbo].[AdType] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [AdTypeName] nvarchar(50) NULL,
    CONSTRAINT [PK_AdType] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[Resource] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [ResourceName] nvarchar(255) NULL,
    [Type] nvarchar(50) NULL,
    [Resource] varbinary(max) NULL,
    [Extension] nvarchar(50) NULL,
    [CreatedBy] int NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] int NULL,
    [UpdatedDate] datetime NULL,
    [IsActive] bit NULL,
    CONSTRAINT [PK_Resource] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[Advertise] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [AdvertiseName] nvarchar(100) NULL,
    [MediaType] nvarchar(50) NULL,
    [VisibilityDuration] decimal(18, 2) NULL,
    [ResourceId] int NULL,
    [AdTypeId] int NULL,
    [CreatedBy] int NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] int NULL,
    [UpdatedDate] datetime NULL,
    [IsActive] bit NULL,
    CONSTRAINT [PK_Advertise] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[AppSetting] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Key] nvarchar(50) NULL,
    [Value] nvarchar(max) NULL,
    CONSTRAINT [PK_AppSetting] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[BaseTemplate] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [BaseTemplateName] nvarchar(100) NULL,
    [BaseTemplateXml] nvarchar(max) NULL,
    CONSTRAINT [PK_BaseTemplate] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[Layout] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [LayoutXml] nvarchar(max) NULL,
    [ControlXml] nvarchar(max) NULL,
    CONSTRAINT [PK_Layout] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[Theme] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [ThemeName] nvarchar(100) NULL,
    [Resolution] nvarchar(50) NULL,
    [BannerAdId] int NULL,
    [StandByAdId] int NULL,
    [IsLandscape] bit NOT NULL,
    [CreatedBy] int NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] int NULL,
    [UpdatedDate] datetime NULL,
    [IsActive] bit NULL,
    CONSTRAINT [PK_Theme] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[Device] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [DeviceName] nvarchar(100) NULL,
    [MacAddress] nvarchar(50) NULL,
    [TableNumber] int NOT NULL,
    [Resolution] nvarchar(50) NULL,
    [ThemeId] int NULL,
    [CreatedBy] int NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] int NULL,
    [UpdatedDate] datetime NULL,
    [IsActive] bit NULL,
    [IsLandscape] bit NOT NULL,
    [AliveTimeStamp] datetime NULL,
    [IsSyncRequired] bit NOT NULL,
    CONSTRAINT [PK_Device] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[Campaign] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [CampaignName] nvarchar(100) NULL,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [DeviceId] nvarchar(max) NULL,
    [BannerAdId] nvarchar(max) NULL,
    [StandByAdId] nvarchar(max) NULL,
    [CreatedBy] int NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] int NULL,
    [UpdatedDate] datetime NULL,
    [IsActive] bit NULL,
    [IsEnabled] bit NOT NULL,
    [CampaignDescription] nvarchar(max) NULL,
    CONSTRAINT [PK_Campaign] PRIMARY KEY CLUSTERED ([Id])
);
GO
CREATE TABLE [dbo].[User] (
    [Id] int IDENTITY(1,1) NOT NULL,
    [Username] nvarchar(50) NULL,
    [Password] nvarchar(255) NULL,
    [FirstName] nvarchar(100) NULL,
    [LastName] nvarchar(100) NULL,
    [EmailAddress] nvarchar(255) NULL,
    [CreatedBy] int NULL,
    [CreatedDate] datetime NULL,
    [UpdatedBy] int NULL,
    [UpdatedDate] datetime NULL,
    [IsActive] bit NULL,
    [IsVisible] bit NULL,
    CONSTRAINT [PK_User] PRIMARY KEY CLUSTERED ([Id])
);
GO

ALTER TABLE [dbo].[Advertise] ADD CONSTRAINT [FK_Advertise_AdType] FOREIGN KEY ([AdTypeId]) REFERENCES [dbo].[AdType] ([Id]);
ALTER TABLE [dbo].[Advertise] ADD CONSTRAINT [FK_Advertise_Resource] FOREIGN KEY ([ResourceId]) REFERENCES [dbo].[Resource] ([Id]);
ALTER TABLE [dbo].[Device] ADD CONSTRAINT [FK_Device_Theme] FOREIGN KEY ([ThemeId]) REFERENCES [dbo].[Theme] ([Id]);
ALTER TABLE [dbo].[Theme] ADD CONSTRAINT [FK_Theme_Layout_BannerAdId] FOREIGN KEY ([BannerAdId]) REFERENCES [dbo].[Layout] ([Id]);
ALTER TABLE [dbo].[Theme] ADD CONSTRAINT [FK_Theme_Layout_StandByAdId] FOREIGN KEY ([StandByAdId]) REFERENCES [dbo].[Layout] ([Id]);
GO

-- ===================================================================================
-- Seed rows
-- ===================================================================================

-- AdType: AdvertiseDataHandler lists types 1 and 3 as banner ads, 2 and 3 as standby ads.
SET IDENTITY_INSERT [dbo].[AdType] ON;
INSERT INTO [dbo].[AdType] ([Id], [AdTypeName]) VALUES (1, N'Banner'), (2, N'StandBy'), (3, N'Both');
SET IDENTITY_INSERT [dbo].[AdType] OFF;
GO

-- AppSetting: exactly one row per property of AppSettingsModel, keyed by its name.
-- STANDBYTIME is in seconds; LANGUAGE is one of English, Russian.
INSERT INTO [dbo].[AppSetting] ([Key], [Value]) VALUES
    (N'SMTPSERVER', N''),
    (N'SMTPPORT', N'25'),
    (N'SMTPUSERNAME', N''),
    (N'SMTPPASSWORD', N''),
    (N'USESSL', N'False'),
    (N'LANGUAGE', N'English'),
    (N'STANDBYTIME', N'30');
GO

-- BaseTemplate: the base layouts of the layout designer follow: a Canvas whose direct children are
-- named by ControlId, with the control list (ControlXml) beside each; the order list carries no row
-- template, as the display gives it its own.
INSERT INTO [dbo].[BaseTemplate] ([BaseTemplateName], [BaseTemplateXml]) VALUES (N'BannerNewLayout', N'<Canvas xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" xmlns:ui="clr-namespace:EvdeLor.CommonUI;assembly=EvdeLor.CommonUI" Width="1920" Height="1080" Background="White"><ui:ucAdvertisement x:Name="Advertisement" Canvas.Left="980" Canvas.Top="20" Panel.ZIndex="1" Width="920" Height="1040" BorderBrush="Transparent"><Canvas /></ui:ucAdvertisement><ItemsControl x:Name="OrderContent" Canvas.Left="20" Canvas.Top="20" Panel.ZIndex="2" Width="920" Height="700" Background="White" Foreground="Black" BorderBrush="Transparent" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal"></ItemsControl><DockPanel x:Name="SubTotal" Canvas.Left="20" Canvas.Top="740" Panel.ZIndex="3" Width="920" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Subtotal" /><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="TotalDiscount" Canvas.Left="20" Canvas.Top="800" Panel.ZIndex="4" Width="920" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Discount" /><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="SurCharge" Canvas.Left="20" Canvas.Top="860" Panel.ZIndex="5" Width="920" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Surcharge" /><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="PrePayment" Canvas.Left="20" Canvas.Top="920" Panel.ZIndex="6" Width="920" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Prepayment" /><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="Total" Canvas.Left="20" Canvas.Top="980" Panel.ZIndex="7" Width="920" Height="70" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="38" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Total" /><Label Background="Transparent" Foreground="Black" FontSize="38" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel></Canvas>');
INSERT INTO [dbo].[BaseTemplate] ([BaseTemplateName], [BaseTemplateXml]) VALUES (N'BannerNewLayout Control', N'<ArrayOfControlXmlTemplate xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema"><ControlXmlTemplate><ControlId>Advertisement</ControlId><ControlType>AdvertisementTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>OrderContent</ControlId><ControlType>OrdercontentTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>SubTotal</ControlId><ControlType>SubTotalTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>TotalDiscount</ControlId><ControlType>TotalDiscountTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>SurCharge</ControlId><ControlType>SurChargeTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>PrePayment</ControlId><ControlType>PrePaymentTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>Total</ControlId><ControlType>TotalTemplate</ControlType><ResourceName /></ControlXmlTemplate></ArrayOfControlXmlTemplate>');
INSERT INTO [dbo].[BaseTemplate] ([BaseTemplateName], [BaseTemplateXml]) VALUES (N'StandByNewLayout', N'<Canvas xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" xmlns:ui="clr-namespace:EvdeLor.CommonUI;assembly=EvdeLor.CommonUI" Width="1920" Height="1080" Background="White"><ui:ucAdvertisement x:Name="Advertisement" Canvas.Left="0" Canvas.Top="0" Panel.ZIndex="1" Width="1500" Height="1080" BorderBrush="Transparent"><Canvas /></ui:ucAdvertisement><ItemsControl x:Name="OrderContent" Canvas.Left="1520" Canvas.Top="20" Panel.ZIndex="2" Width="380" Height="640" Background="White" Foreground="Black" BorderBrush="Transparent" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal"></ItemsControl><DockPanel x:Name="SubTotal" Canvas.Left="1520" Canvas.Top="700" Panel.ZIndex="3" Width="380" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Subtotal" /><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="TotalDiscount" Canvas.Left="1520" Canvas.Top="760" Panel.ZIndex="4" Width="380" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Discount" /><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="SurCharge" Canvas.Left="1520" Canvas.Top="820" Panel.ZIndex="5" Width="380" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Surcharge" /><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="PrePayment" Canvas.Left="1520" Canvas.Top="880" Panel.ZIndex="6" Width="380" Height="55" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Prepayment" /><Label Background="Transparent" Foreground="Black" FontSize="22" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel><DockPanel x:Name="Total" Canvas.Left="1520" Canvas.Top="940" Panel.ZIndex="7" Width="380" Height="70" LastChildFill="False"><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" DockPanel.Dock="Left" Content="Total" /><Label Background="Transparent" Foreground="Black" FontSize="30" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Bold" DockPanel.Dock="Right" Content="" /></DockPanel></Canvas>');
INSERT INTO [dbo].[BaseTemplate] ([BaseTemplateName], [BaseTemplateXml]) VALUES (N'StandByNewLayout Control', N'<ArrayOfControlXmlTemplate xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema"><ControlXmlTemplate><ControlId>Advertisement</ControlId><ControlType>AdvertisementTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>OrderContent</ControlId><ControlType>OrdercontentTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>SubTotal</ControlId><ControlType>SubTotalTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>TotalDiscount</ControlId><ControlType>TotalDiscountTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>SurCharge</ControlId><ControlType>SurChargeTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>PrePayment</ControlId><ControlType>PrePaymentTemplate</ControlType><ResourceName /></ControlXmlTemplate><ControlXmlTemplate><ControlId>Total</ControlId><ControlType>TotalTemplate</ControlType><ResourceName /></ControlXmlTemplate></ArrayOfControlXmlTemplate>');
INSERT INTO [dbo].[BaseTemplate] ([BaseTemplateName], [BaseTemplateXml]) VALUES (N'ResourceTextBlock', N'<Canvas xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" xmlns:ui="clr-namespace:EvdeLor.CommonUI;assembly=EvdeLor.CommonUI" Width="600" Height="300"><ui:ucResourceTextBlock x:Name="ResourceTextBlock" Canvas.Left="0" Canvas.Top="0" Panel.ZIndex="0" Width="600" Height="300" BorderBrush="Transparent"><TextBlock Text="" FontSize="32" FontFamily="Segoe UI" FontStyle="Normal" FontWeight="Normal" Foreground="Black" Background="Transparent" TextAlignment="Left" TextWrapping="Wrap" /></ui:ucResourceTextBlock></Canvas>');
GO
