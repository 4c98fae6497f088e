<?xml version="1.0" encoding="utf-8"?>
<!-- The top page (at the top of the save area, or beside it: MainDir leads to the pages): the document's
     title and author, and a link to each published format's index. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<xsl:template match="/">
		<xsl:call-template name="page">
			<xsl:with-param name="root" select="$MainDir"/>
			<xsl:with-param name="title" select="$DocTitle"/>
		</xsl:call-template>
	</xsl:template>

	<xsl:template name="navigation"/>

	<xsl:template name="page-content">
		<h1><xsl:value-of select="$DocTitle"/></h1>
		<xsl:if test="normalize-space(/*/Meta/Author) != ''">
			<p class="author"><xsl:value-of select="/*/Meta/Author"/></p>
		</xsl:if>
		<h2><xsl:value-of select="$STR_available_formats"/></h2>
		<ul class="formats">
			<xsl:call-template name="format">
				<xsl:with-param name="dir" select="$TextOnlyDirectory"/>
				<xsl:with-param name="text" select="$STR_text_only_version"/>
				<xsl:with-param name="key" select="$STR_text_only_key"/>
			</xsl:call-template>
			<xsl:call-template name="format">
				<xsl:with-param name="dir" select="$TextMostlyDirectory"/>
				<xsl:with-param name="text" select="$STR_text_mostly_version"/>
				<xsl:with-param name="key" select="$STR_text_mostly_key"/>
			</xsl:call-template>
			<xsl:call-template name="format">
				<xsl:with-param name="dir" select="$GraphicsDirectory"/>
				<xsl:with-param name="text" select="$STR_graphics_version"/>
				<xsl:with-param name="key" select="$STR_graphics_key"/>
			</xsl:call-template>
			<xsl:call-template name="format">
				<xsl:with-param name="dir" select="$OutlineDirectory"/>
				<xsl:with-param name="text" select="$STR_outline_version"/>
				<xsl:with-param name="key" select="$STR_outline_key"/>
			</xsl:call-template>
			<xsl:call-template name="format">
				<xsl:with-param name="dir" select="$HandoutDirectory"/>
				<xsl:with-param name="text" select="$STR_handout_version"/>
				<xsl:with-param name="key" select="$STR_handout_key"/>
			</xsl:call-template>
		</ul>
	</xsl:template>

	<xsl:template name="format">
		<xsl:param name="dir"/>
		<xsl:param name="text"/>
		<xsl:param name="key"/>
		<xsl:if test="$dir != ''">
			<li><a href="{$MainDir}/{$dir}/{$IndexFileName}" accesskey="{$key}"><xsl:value-of select="$text"/></a></li>
		</xsl:if>
	</xsl:template>
</xsl:stylesheet>
